/*
 * Holds a scroll position and a hashtable of sets; declares no methods.
 */
using UnityEngine;
using System.Collections;

public class ComponentLister
{
	private Vector2 scrollPosition;
	private Hashtable sets = new Hashtable();
}
