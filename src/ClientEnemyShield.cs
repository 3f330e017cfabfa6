/*
 * Tracks whether an enemy shield is on and turns it off after DurationTime seconds of frame time.
 * The IsActive setter dispatches the show and hide events only on a real change, so setting the
 * same value again stays silent. Turning the shield on also restarts the timer and plays a sound.
 * Update must run every frame for the timer to advance.
 */
using System;
using UnityEngine;

public class ClientEnemyShield
{
	private bool _isActive;

	public float FromActivation;

	public float DurationTime = 3f;

	public bool IsActive
	{
		get
		{
			return this._isActive;
		}
		set
		{
			if (value && !this._isActive)
			{
				EventDispatcher.Instance.Dispatch("showEnemyShield", new EventArgs());
				this.FromActivation = 0f;
				this.PlayShieldSound();
			}
			else if (!value && this._isActive)
			{
				EventDispatcher.Instance.Dispatch("hideEnemyShield", new EventArgs());
			}
			this._isActive = value;
		}
	}

	public void Update()
	{
		if (this.IsActive)
		{
			this.FromActivation += Time.deltaTime;
			if (this.FromActivation >= this.DurationTime)
			{
				this.IsActive = false;
			}
		}
	}

	public void SetActive(bool active)
	{
		this.IsActive = active;
	}

	private void PlayShieldSound()
	{
		EventDispatcher.Instance.Dispatch("playSound", new SoundEventArgs(SoundsEnum.ShieldActivate, null));
	}
}
