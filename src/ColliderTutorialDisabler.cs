/*
 * Turns this object's collider on only during the tutorial steps listed in Steps, or when the step
 * is None, and off otherwise. Awake subscribes to tutorialStep events and applies the step saved
 * in PlayerPrefs at once, defaulting to 1, so the collider is set before any event arrives;
 * OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderTutorialDisabler : MonoBehaviour, IEventListener
{
	public List<TutorialSteps> Steps = new List<TutorialSteps>();
	
	private void Awake()
	{
		AddEventHandlers();
		OnTutorialStepReceived(new TutorialStepEventArgs((TutorialSteps)PlayerPrefs.GetInt("TutorialStep", 1)));
	}
	
	private void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	public void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler("tutorialStep", OnTutorialStepReceived);
	}
	
	public void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler("tutorialStep", OnTutorialStepReceived);
	}
	
	public void OnTutorialStepReceived(System.EventArgs args)
	{
		var argsTS = args as TutorialStepEventArgs;
		var step = argsTS.Step;
		
		if (ContainsStep(step) || step == TutorialSteps.None)
		{
			collider.enabled = true;
		}
		else
		{
			collider.enabled = false;
		}
	}
	
	/// <summary>
	/// Linear scan over Steps; true on the first equal entry.
	/// </summary>
	public bool ContainsStep(TutorialSteps stepArg)
	{
		foreach (var step in Steps)
		{
			if (step == stepArg)
			{
				return true;
			}
		}
		
		return false;
	}
}
