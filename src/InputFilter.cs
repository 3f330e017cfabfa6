/*
 * Turns device tilt, or a slider when the accelerometer is off, into public static smoothed axes
 * and adds a decaying shake on top. Sensitivity, inversion and tilt calibration are static values
 * loaded from PlayerPrefs by Initialize. The component subscribes to PlayerDamaged and ShakeCamera
 * in Start and unsubscribes in OnDestroy. Damage events choose a shake and a PlaySound dispatch by
 * weapon type.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputFilter : MonoBehaviour
{
	public static Vector3 SmoothAxes, Offset, DifferenceAxes, SmoothDifference;
    public const float MinHorizontalSensitivity = 100.0f;
    public const float MaxHorizontalSensitivity = 300.0f;
    public const float DefaultHorizontalSensitivity = 200.0f;

    public const float DefaultVerticalSensitivity = 80.0f;
    public const float MinVerticalSensitivity = 40.0f;
    public const float MaxVerticalSensitivity = 120.0f;
	public static float InvertCoefficentX = 1;
	public static float InvertCoefficentY = 1;
	private Vector3 _offsetSpeed;
	private Vector3	_previousValue;
	private static float _calibration;
	public static float HorizontalSensitivity = DefaultHorizontalSensitivity;
	public static float VerticalSensitivity = DefaultVerticalSensitivity;
	public static bool ActiveAccelerometer = true;
	public static float NotSliderValue = 1f;
	public static bool TouchAreaClicked = false;
    public UISliderNG Slider;
    /// <summary>
    /// The slider only counts while it is active in the hierarchy. Otherwise NotSliderValue
    /// (default 1) is returned, which Update turns into a vertical input of 0.
    /// </summary>
    public float SliderValue
    {
        get
        {
            if (Slider.gameObject.activeInHierarchy)
            {
                return Slider.sliderValue;
            }
            return NotSliderValue;
        }
    }
    public float ShakingForce = 0.2f;
    private List<BattleSound> HitSounds = new List<BattleSound>{ BattleSound.MachineGunImpact1, BattleSound.MachineGunImpact2, BattleSound.MachineGunImpact3, BattleSound.MachineGunImpact4, BattleSound.MachineGunImpact5 };

	public static void Initialize()
	{
		VerticalSensitivity = MinVerticalSensitivity;
		// The calibration angle is in radians and defaults to PI/4, so a 45-degree tilt reads as
		// neutral until Calibrate stores a measured angle.
		_calibration = PlayerPrefs.GetFloat("calibration", Mathf.PI / 4);
        HorizontalSensitivity = PlayerPrefs.GetFloat("hSensitivity", DefaultHorizontalSensitivity);
        VerticalSensitivity = PlayerPrefs.GetFloat("vSensitivity", DefaultVerticalSensitivity);
		InvertX(PlayerPrefs.GetInt("invertX", 0) == 0 ? false : true);
		InvertY(PlayerPrefs.GetInt("invertY", 0) == 0 ? false : true);
	}
	
	void Start()
	{
		AddEventHandlers();
	}
	
	void OnDestroy()
	{
		RemoveEventHandlers();
	}
	
	void Update()
	{
		float inputV = 0, inputH = 0;
		
		if (!ActiveAccelerometer)
		{
			// In slider mode, a slider value of 1 gives 0, 0.5 gives 0.75 and 0 gives 1.5, before
			// the Y inversion sign is applied. Horizontal input stays 0.
			inputV = (1.5f - 1.5f * SliderValue) * InvertCoefficentY;
		}
		else
		{
			inputV = Mathf.Max(-1, -Input.acceleration.z - 0.5f);
		
			inputH = -Input.acceleration.x;
		
			// Takes the tilt angle in the y-z plane, subtracts the calibration, clamps it to plus
			// or minus PI/6 and scales it to -0.5..0.5. For example, 15 degrees past neutral gives
			// 0.5, then 0.25 after halving.
			inputV = Mathf.Atan2(-Input.acceleration.z, -Input.acceleration.y);
			inputV -= _calibration;
			inputV = Mathf.Min(Mathf.PI / 6, inputV);
			inputV = Mathf.Max(-Mathf.PI / 6, inputV);
			inputV /= Mathf.PI / 6;
			inputV /= 2;
		}
		
		// A low-pass filter that moves one fifth of the way to the target each frame. The target z
		// is -inputV - 0.5, so tilt input maps z into -1..0. Going from 0 toward -1, the first
		// frame gives -0.2.
		SmoothAxes = _previousValue + (new Vector3(0, inputH * 2, -inputV - 0.5f) - _previousValue) / 5;
			
		// Eases one tenth per frame toward this frame's change in the filtered axes.
		DifferenceAxes -= (DifferenceAxes - (SmoothAxes - _previousValue)) / 10;
		
		// Saved before the shake is applied, so the shake does not feed back into the filter.
		_previousValue = SmoothAxes;
		
		RemoveOffset();
		// A damped spring pulls Offset back toward zero. With an impulse of 0.2, Offset becomes
		// 0.2, then speed becomes (0.2 - 0.02) * 0.9 = 0.162, and the motion dies out over later
		// frames.
		Offset += _offsetSpeed;
		_offsetSpeed -= Offset / 10;
		_offsetSpeed *= 0.9f;
		ApplyOffset();
	}
	
	private void RemoveOffset()
	{
		SmoothAxes -= Offset;
	}
	
	private void ApplyOffset()
	{
		SmoothAxes += Offset;
	}
	
	public void GiveRandomImpulse()
	{
		// Replaces the current speed instead of adding to it. Every component lies between 0 and
		// ShakingForce, so the kick never points negative.
		_offsetSpeed = new Vector3(Random.Range(0, ShakingForce), Random.Range(0, ShakingForce), Random.Range(0, ShakingForce));
	}

	public void SetTouchAreaClicked()
	{
		TouchAreaClicked = true;
	}

	public static void InvertX(bool isInvert)
	{
		InvertCoefficentX = isInvert ? -1 : 1;
	}

	public static void InvertY(bool isInvert)
	{
		InvertCoefficentY = isInvert ? -1 : 1;
	}

	public static void ToggleInvert()
	{
		InvertCoefficentX *= -1;
		InvertCoefficentY *= -1;
	}

	private void AddEventHandlers()
	{
		EventDispatcher.Instance.AddEventHandler(EventID.PlayerDamaged, OnPlayerDamaged);
        EventDispatcher.Instance.AddEventHandler(EventID.ShakeCamera, OnShakeCamera);
	}
	
	private void RemoveEventHandlers()
	{
		EventDispatcher.Instance.RemoveEventHandler(EventID.PlayerDamaged, OnPlayerDamaged);
        EventDispatcher.Instance.RemoveEventHandler(EventID.ShakeCamera, OnShakeCamera);
	}
	
	private void OnPlayerDamaged(System.EventArgs args)
	{
		PlayerDamagedEventArgs damagedArgs = args as PlayerDamagedEventArgs;

		Debug.Log("playerdamaged");
		Debug.Log("type = " + damagedArgs.WeaponType + " isdirect: " + damagedArgs.IsDirectDamage);

		// Rocket hits shake only when the damage is direct, cannon hits always shake, and
		// machine-gun hits only play a sound. Other weapon types do nothing.
		switch(damagedArgs.WeaponType)
		{
		case WeaponType.RocketLauncher:
			if(damagedArgs.IsDirectDamage)
			{
				GiveRandomImpulse();
			}
			PlayRocketHitSound();
			Debug.Log("plasma hit isdirect: " + damagedArgs.IsDirectDamage);
			break;
		case WeaponType.Cannon:
			GiveRandomImpulse();
			PlayCannonHitSound();
			break;
		case WeaponType.MachineGun:
			PlayMachineGunHitSound();
			break;
		}
	}
	
	public static void Calibrate()
	{
		// Stores the current tilt angle as the new neutral, then Initialize reloads every saved
		// setting so it takes effect at once.
		PlayerPrefs.SetFloat("calibration", Mathf.Atan2(-Input.acceleration.z, -Input.acceleration.y));
		Initialize();
	}
	
    private void PlayRocketHitSound() {
        EventDispatcher.Instance.Dispatch(EventID.PlaySound, new SoundEventArgs((int)BattleSound.RocketImpact, null));
    }
    private void PlayCannonHitSound()
    {
        EventDispatcher.Instance.Dispatch(EventID.PlaySound, new SoundEventArgs((int)BattleSound.CannonImpact, null));
    }
    private void PlayMachineGunHitSound()
    {
        // Integer Random.Range excludes its upper bound, so the index picks evenly among the five
        // impact sounds.
        EventDispatcher.Instance.Dispatch(EventID.PlaySound, new SoundEventArgs((int)HitSounds[Random.Range(0, HitSounds.Count)], null));
    }

    public void OnShakeCamera(System.EventArgs args)
    {
        GiveRandomImpulse();
    }
}
