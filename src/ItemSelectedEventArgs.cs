/*
 * Event payload that carries the selected GameObject.
 */
using System;
using UnityEngine;

public class ItemSelectedEventArgs : EventArgs
{
	public GameObject SelectedObject;

	public ItemSelectedEventArgs(GameObject selectedObject)
	{
		this.SelectedObject = selectedObject;
	}
}
