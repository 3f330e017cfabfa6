/*
 * Every frame, edit mode included, sets both the minimum and maximum height of the sibling UIRoot
 * to NormalHeight when the aspect ratio is below 1.4, and to WideHeight otherwise.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[ExecuteInEditMode]
public class AutomaticHeightSize : MonoBehaviour
{
	public int WideHeight = 640;
	public int NormalHeight = 960;

	private UIRoot _root;
	
	private void Start()
	{
		_root = GetComponent<UIRoot>();
	}
	
	private void Update () 
	{
		float aspect = ((float)Screen.width)/((float)Screen.height);
		// A 960x640 screen gives 1.5 and takes WideHeight; a 4:3 screen gives about 1.33 and takes
		// NormalHeight.
		if (aspect < 1.4f)
		{
			_root.maximumHeight = NormalHeight;
			_root.minimumHeight = NormalHeight;
		}
		else
		{
			_root.maximumHeight = WideHeight;
			_root.minimumHeight = WideHeight;
		}
	}
}
