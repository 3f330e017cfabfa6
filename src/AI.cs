/*
 * Keeps a list of IMovement objects and calls Update on each one once per Unity frame, in the
 * order they were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AI : MonoBehaviour
{
	private readonly List<IMovement> _registeredMovements = new List<IMovement>();

	public void AddMovement(IMovement movement)
	{
		this._registeredMovements.Add(movement);
	}

	public void RemoveMovement(IMovement movement)
	{
		if (this._registeredMovements.Contains(movement))
		{
			this._registeredMovements.Remove(movement);
		}
	}

	public void Update()
	{
		// A movement that adds or removes movements from inside its own Update changes the list
		// during enumeration, and List throws InvalidOperationException.
		using (List<IMovement>.Enumerator enumerator = this._registeredMovements.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				IMovement current = enumerator.Current;
				current.Update();
			}
		}
	}

	public void Clear()
	{
		this._registeredMovements.Clear();
	}
}
