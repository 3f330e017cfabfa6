/*
 * One selectable friend row. Init stores the id and name and starts loading the profile picture.
 * The checkbox state is what the invite popup reads through IsEnabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendItem : MonoBehaviour {
	public UILabel Name;
	public UITexture UserIcon;
	public UICheckbox Checkbox;

	public string FacebookId{ get; set; }

	// Use this for initialization
	void Start () {
	}

	void OnDestroy (){
	}

	public void Init(string facebookId, string name){
		Name.text = name;
		FacebookId = facebookId;
		StartCoroutine(FetchImage("http://graph.facebook.com/" + FacebookId + "/picture?width=60&height=60"));
	}

	public void OnActivate(bool isChecked){

	}

	public void Deselect(){
		Checkbox.isChecked = false;
	}

	public bool IsEnabled(){
		return Checkbox.isChecked;
	}

	/// <summary>
	/// Polls the download at each frame end until it finishes before touching the texture.
	/// </summary>
	IEnumerator FetchImage(string url){
		WWW www = new WWW(url);
		while (!www.isDone) {
			yield return new WaitForEndOfFrame();
		}
		if(www.texture == null){
			UserIcon.gameObject.SetActive(false);
			yield return true;
		}
		UserIcon.mainTexture = www.texture;
		UserIcon.gameObject.SetActive(true);
	}
}
