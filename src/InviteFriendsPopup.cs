/*
 * Lists the logged-in Facebook user's friends as checkable rows and sends an app request to the
 * checked ones. Each enable clears the grid, requests up to 100 friends with name and id, and
 * shows a loading marker until the callback runs. The callback starts one AddItem coroutine per
 * friend. OnInvite gathers the ids of checked rows.
 */
using Facebook.MiniJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendsPopup : MonoBehaviour {
	public UIGrid Grid;
	public GameObject ItemPrefab;
	public GameObject Loading;

	void OnEnable () {
		// Destroy is deferred to the end of the frame, so the child count stays stable while this
		// loop walks by index.
		for (var i = 0; i < Grid.transform.childCount; i++){
			var child = Grid.transform.GetChild(i);
			Destroy(child.gameObject);
		}
		if (FB.IsLoggedIn) {
			FB.API ("/me?fields=friends.limit(100).fields(name,id)", Facebook.HttpMethod.GET, APICallback);
			Loading.SetActive(true);
		}
	}

	private void APICallback(FBResult result) {
		Loading.SetActive(false);
		if (result.Error != null) {
			Debug.LogError(result.Error);
			return;
		}
		var dict =  Json.Deserialize(result.Text) as Dictionary<string, object>;
		object outObject;
		List<object> friends = new List<object>();
		// A response without a friends key adds no rows.
		if (dict.TryGetValue("friends",out outObject)) {
			friends = (List<object>)((Dictionary<string,object>)outObject)["data"];
			Debug.Log(friends.Count.ToString());
			for(var i = 0; i < friends.Count; i++){
				var friend = (Dictionary<string,object>)friends[i];
				var newItem = new Dictionary<string, string>();
				newItem["id"] = (string)friend["id"];
				newItem["name"] = (string)friend["name"];
				StartCoroutine(AddItem(newItem["id"], newItem["name"]));
			}
		}
	}

	public IEnumerator AddItem(string facebookId, string name){
		Debug.Log(facebookId + " " + name);
		var newitem = NGUITools.AddChild(Grid.gameObject, ItemPrefab);
		var friendItem =  newitem.GetComponent<InviteFriendItem>();
		if(friendItem != null){
			friendItem.Init(facebookId, name);
		}

		// Waits a frame so the grid repositions with the new child in place.
		yield return new WaitForEndOfFrame();

		Grid.Reposition();
	}

	public void OnDeselectAll(){
		for (var i = 0; i < Grid.transform.childCount; i++){
			var child = Grid.transform.GetChild(i);
			var f = child.GetComponent<InviteFriendItem>();
			if(f!= null){
				f.Deselect();
			}
		}
        Grid.Reposition();
	}

	public void OnInvite(){
		if(!FB.IsLoggedIn){
			return;
		}

		var facebookIds = new List<string>();

		for (var i = 0; i < Grid.transform.childCount; i++){
			var child = Grid.transform.GetChild(i);
			var friend = child.GetComponent<InviteFriendItem>();
			if(friend != null && friend.IsEnabled()){
				facebookIds.Add(friend.FacebookId);
			}
		}

		// No request is sent when nothing is checked.
		if(facebookIds.Count > 0){
			string title = FacebookStrings.InviteTitleMessage;
			FB.AppRequest(FacebookStrings.FacebookFirstLaunchMessage, facebookIds.ToArray(), string.Empty, null, null, string.Empty, title, null);
		}
	}

	public void OnClose(){
		gameObject.SetActive(false);
	}
}
