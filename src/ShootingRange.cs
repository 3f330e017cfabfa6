/*
 * Drives the training range's settings panel. Start subscribes to dispatcher events and loads the
 * saved horizontal sensitivity and axis inversion from PlayerPrefs into the slider and checkboxes;
 * the UI callbacks write changes back to PlayerPrefs and InputFilter. Dispatcher events show the
 * panel while hiding parts of the HUD, or the reverse, and gameStarted reveals the training
 * controls.
 */
using UnityEngine;
using System;

public class ShootingRange : MonoBehaviour {
	public GameObject Panel;
	public GameObject SettinggButton;
	public GameObject TrainButton;

	public UICheckbox InverXAxis;
	public UICheckbox InverYAxis;

	public UISliderNG Sensitivity;

	public GameObject Top;

	public GameObject TopLeftHud;
	public GameObject TopRightHud;
	public GameObject BottomLeftHud;
	public GameObject BottomRightHud;
	public GameObject TopHud;

	private float _sensitivity = 1;

	void Start() {
		AddEventHandlers();
		// Inverse of the mapping in OnSliderChange: the default stored 200 gives (200 - 100) / 200
		// = 0.5 on the slider.
		_sensitivity = PlayerPrefs.GetFloat("hSensitivity", 200) - 100;
		_sensitivity /= 200f;
		// Any non-zero stored value counts as inverted.
		bool x = !(PlayerPrefs.GetInt("invertX", 0) == 0);
		bool y = !(PlayerPrefs.GetInt("invertY", 0) == 0);
		InverXAxis.isChecked = x;
		InverYAxis.isChecked = y;
		Sensitivity.sliderValue = _sensitivity;
	}

	void OnDestroy() {
		RemoveEventHandlers();
	}

	void Update() {

	}

	void AddEventHandlers() {
		EventDispatcher.Instance.AddEventHandler("startShootingRange", OnStartShootingRange);
		EventDispatcher.Instance.AddEventHandler("enableTrainingUI", OnEnableTrainingUI);
		EventDispatcher.Instance.AddEventHandler("disableTrainingUI", OnDisableTrainingUI);
		EventDispatcher.Instance.AddEventHandler ("gameStarted", OnGameStarted);
	}
	
	void RemoveEventHandlers() {
		EventDispatcher.Instance.RemoveEventHandler("startShootingRange", OnStartShootingRange);
		EventDispatcher.Instance.RemoveEventHandler("enableTrainingUI", OnEnableTrainingUI);
		EventDispatcher.Instance.RemoveEventHandler("disableTrainingUI", OnDisableTrainingUI);
		EventDispatcher.Instance.RemoveEventHandler ("gameStarted", OnGameStarted);
	}

	/// <summary>
	/// Restores the training bot: healthChanged names it by user id train-bot with health 1.0, then
	/// a second event asks the bot to reset.
	/// </summary>
	public void OnSettigs() {
		EventDispatcher.Instance.Dispatch ("healthChanged", new HealthChangedEventArgs() {
			ConnectUserId = "train-bot",
			NewHealth = 1.0f,
		});
		EventDispatcher.Instance.Dispatch("shootingRangeBotResetHealth", EventArgs.Empty);
	}

	public void OnTraining() {
		SettinggButton.SetActive(true);
		TrainButton.SetActive(false);
		InverXAxis.gameObject.SetActive(true);
		InverYAxis.gameObject.SetActive(true);
		Top.gameObject.SetActive(true);
	}

	public void OnXAxisActivate() {
		// Saved at once so the choice persists if the app closes.
		PlayerPrefs.SetInt("invertX", InverXAxis.isChecked ? 1 : 0);
		InputFilter.InvertX(InverXAxis.isChecked);
		PlayerPrefs.Save();
	}

	public void OnYAxisActivate() {
		PlayerPrefs.SetInt("invertY", InverYAxis.isChecked ? 1 : 0);
		InputFilter.InvertY(InverYAxis.isChecked);
		PlayerPrefs.Save();
	}

	public void OnSliderChange() {
		_sensitivity = Sensitivity.sliderValue;
		// Slider 0..1 maps to horizontal 100..300 and vertical 40..120; at 0.5 they are 200 and
		// 80. Only the horizontal value is read back at Start.
		InputFilter.HorizontalSensitivity = 100 + _sensitivity * 200;
		PlayerPrefs.SetFloat("hSensitivity", InputFilter.HorizontalSensitivity);
		InputFilter.VerticalSensitivity = 40 + _sensitivity * 80;
		PlayerPrefs.SetFloat("vSensitivity", InputFilter.VerticalSensitivity);
		PlayerPrefs.Save();
	}

	void OnStartShootingRange(EventArgs obj) {

	}

	void OnEnableTrainingUI(EventArgs obj) {
		Panel.SetActive(true);
		TopLeftHud.SetActive(false);
		TopRightHud.SetActive(false);
		TopHud.SetActive(false);
	}

	void OnDisableTrainingUI(EventArgs obj) {
		Panel.SetActive(false);
		TopLeftHud.SetActive(true);
		TopRightHud.SetActive(true);
		TopHud.SetActive(true);
	}

	void OnGameStarted(EventArgs obj) {
		OnTraining();
	}
}
