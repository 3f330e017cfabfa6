/*
 * Settings screen with three sub-panels: game, notifications and sound. Each time the screen is
 * enabled it opens on the game panel. Its handlers save input inversion and slider volumes to
 * preferences, and pass calibration and quality changes on to InputFilter and QualitySettings.
 */
using UnityEngine;

public class OptionsPanel : MonoBehaviour 
{
	public UICheckbox SoundFxCheckBox;
	public UICheckbox MusicCheckBox;
	public UICheckbox EnergyCheckBox;
	public UICheckbox SalesCheckBox;
	public UICheckbox FriendRequestsCheckBox;
	public UICheckbox TournamentsCheckBox;
	
	public GameObject GamePanel;
	public GameObject NotificationsPane;
	public GameObject SoundPanel;
	
	private int _initialized = 0;
	/// <summary>
	/// These flags make each slider ignore its first change callback, so only later movements are
	/// saved.
	/// </summary>
	private bool soundInit;
	private bool musicInit;
	
	void OnEnable()
	{
		SetPanel (SettingsPanels.Game);	
	}

	public void OnInvertXCheckBoxHandler(bool value)
	{
		Debug.Log("invertx: " + value);
		InputFilter.InvertX(value);
		// Stored as an int, 1 or 0, as InputFilter and ShootingRange read it.
		PlayerPrefs.SetInt("invertX", value ? 1 : 0);
	}
	
	public void OnInvertYCheckBoxHandler(bool value)
	{
		Debug.Log("inverty: " + value);
		InputFilter.InvertY(value);
		PlayerPrefs.SetInt("invertY", value ? 1 : 0);
	}

	public void Calibrate()
	{
		InputFilter.Calibrate();
	}

	void OnQualityIncreaseClicked()
	{
		UnityEngine.QualitySettings.IncreaseLevel();
	}

	void OnQualityDecreaseClicked()
	{
		UnityEngine.QualitySettings.DecreaseLevel();
	}
	
	void OnLanguageChange()
	{
	}
	
	/// <summary>
	/// The first call only sets soundInit and returns; later values are stored under "soundVolume",
	/// which the sound settings components read.
	/// </summary>
	void OnSoundSliderChange(float value)
	{
		if(!soundInit)
		{
			soundInit = true;
			return;
		}
		
		PlayerPrefs.SetFloat("soundVolume", value);
		Debug.Log("save sound volume: " + value);
	}
	
	void OnMusicSliderChange(float value)
	{
		if(!musicInit)
		{
			musicInit = true;
			return;
		}
		
		// Saved under "musicVolume" once the first callback has been skipped.
		PlayerPrefs.SetFloat("musicVolume", value);
		Debug.Log("save music volume: " + value);
	}
	
	/// <summary>
	/// Hides all three sub-panels, then shows the requested one, so exactly one is visible for each
	/// of the three enum values.
	/// </summary>
	private void SetPanel(SettingsPanels panel)
	{
		if(GamePanel.activeSelf)
			GamePanel.SetActive(false);
		
		if(NotificationsPane.activeSelf)
			NotificationsPane.SetActive(false);
		
		if(SoundPanel.activeSelf)
			SoundPanel.SetActive(false);
			
		switch(panel)
		{
			case SettingsPanels.Game: GamePanel.SetActive(true); break;
			case SettingsPanels.Notifications: NotificationsPane.SetActive(true); break;
			case SettingsPanels.Sound: SoundPanel.SetActive(true); break;
		}
	}

	public void OnGame()
	{
		SetPanel(SettingsPanels.Game); 
	}
	
	public void OnNotifications( )
	{
		SetPanel(SettingsPanels.Notifications); 
	}
	
	public void OnSound()
	{
		SetPanel(SettingsPanels.Sound); 
	}
}
