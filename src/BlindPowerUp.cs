/*
 * Timed blinding power-up: received from the enemy it announces a blind lasting Context.Time
 * seconds and plays a sound, and Update, called every frame, sums elapsed time until it raises the
 * end event once.
 */
using System;
using UnityEngine;

public class BlindPowerUp : BasePowerUp, ILastingPowerUp
{
	private float _timeFromActivation;

	private bool _ended;

	public bool End
	{
		get
		{
			return _ended;
		}
	}

	public BlindPowerUp(PowerUpContext context)
		: base(context)
	{
	}

	public override void OnEnemyExecutes()
	{
		EventDispatcher.Instance.Dispatch("playerBlinded", new BlindPowerUpEventArgs
		{
			Duration = base.Context.Time
		});
		EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(2, null));
	}

	public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
	{
		EventDispatcher.Instance.Dispatch("blindEffect", null);
		base.OnPlayerExecutes(powerUpExecutor);
	}

	public void ActionOnEnd()
	{
		EventDispatcher.Instance.Dispatch("playerBlindedEnd", new EventArgs());
	}

	public void Update()
	{
		if (!_ended)
		{
			_timeFromActivation += Time.deltaTime;
			// The test is strictly greater, so with Time 5 the end fires on the first frame after
			// 5 seconds have passed.
			if (_timeFromActivation > base.Context.Time)
			{
				_ended = true;
				ActionOnEnd();
			}
		}
	}
}
