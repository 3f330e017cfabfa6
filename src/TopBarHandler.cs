/*
 * Feeds the top bar's name label, energy bar, level label and experience bar from dispatcher
 * events, subscribing at Start and unsubscribing on destroy.
 */
using UnityEngine;
using System;

public class TopBarHandler : MonoBehaviour {
	public UILabel UserNameLabel;
	public UISliderNG EnergyProgressBar;
	public UILabel LevelLabel;
	public UISliderNG ExperienceProgressBar;
	
	void Start () {
		AddEventHandlers();
		// Handlers are added before this request so that any reply dispatched straight away
		// already finds them.
		EventDispatcher.Instance.Dispatch("topBarInitializationRequest", new EventArgs());
	}
	
	void OnDestroy() {
		RemoveEventHandlers();
	}
	
	void AddEventHandlers() {
		EventDispatcher.Instance.AddEventHandler("topBarSetEnergyValue", OnSetEnergyValue);
		EventDispatcher.Instance.AddEventHandler("topBarSetLevelAndExperienceValue", OnSetLevelAndExperience);
		EventDispatcher.Instance.AddEventHandler("topBarSetUserNameEvent", OnSetUsername);
	}
	
	void RemoveEventHandlers() {
		EventDispatcher.Instance.RemoveEventHandler("topBarSetEnergyValue", OnSetEnergyValue);
		EventDispatcher.Instance.RemoveEventHandler("topBarSetLevelAndExperienceValue", OnSetLevelAndExperience);
		EventDispatcher.Instance.RemoveEventHandler("topBarSetUserNameEvent", OnSetUsername);
	}
	
	void OnSetEnergyValue(EventArgs args) {
		// The as cast gives null for any other args type, so this event must carry
		// SetEnergyValueEventArgs; the same holds for the other two handlers and their types.
		var eventArgs = args as SetEnergyValueEventArgs;
		EnergyProgressBar.sliderValue = eventArgs.Value;
	}
	
	void OnSetLevelAndExperience(EventArgs args){
		var eventArgs = args as SetLevelAndExperienceValueEventArgs;
		var level = eventArgs.Level;
		var experienceValue = eventArgs.ExperienceValue;
		// Level 3 shows as "Level 3".
		LevelLabel.text = string.Format("Level {0}", level);
		ExperienceProgressBar.sliderValue = experienceValue;
	}
	
	void OnSetUsername(EventArgs args) {
		var eventArgs = args as SetUserNameEventArgs;
		var username = eventArgs.Username;
		UserNameLabel.text = username;
	}
}
