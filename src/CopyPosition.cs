/*
 * Snaps this object onto Target's position, in local or world coordinates, at Start and, when
 * OnlyAtStart is false, again on every frame, also in the editor.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class CopyPosition : MonoBehaviour {
	public Transform Target;

	private Transform _cachedTransform;

	public bool Local;
	public bool OnlyAtStart = true;
	public float DelayBetweenCopying = 5f;

	void Start () {
		_cachedTransform = transform;
		CopyPos();
	}

	void CopyPos()
	{
		// Local copies localPosition, which is relative to each object's own parent.
		if (Local)
		{
			_cachedTransform.localPosition = Target.localPosition;
		}
		else
		{
			_cachedTransform.position = Target.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (OnlyAtStart == false)
		{
			CopyPos();
			StartCoroutine(DelayInSeconds(DelayBetweenCopying));
		}
	}

	IEnumerator DelayInSeconds(float  seconds)
	{
		yield return new WaitForSeconds(seconds);
	}
}
