/*
 * Timed control inversion: received from the enemy, it toggles input inversion and starts the
 * sabotage drone. Once Update has summed more than Context.Time seconds, it toggles back and hides
 * the drone, exactly once.
 */
using System;
using UnityEngine;

internal class InvertControlPowerUp : BasePowerUp, ILastingPowerUp
{
	private bool _ended;

	private float _timeFromActivation;

	public bool End
	{
		get
		{
			return _ended;
		}
	}

	public InvertControlPowerUp(PowerUpContext context)
		: base(context)
	{
	}

	public void ActionOnEnd()
	{
		// This second toggle undoes the one made on receipt, so the two calls must stay paired.
		InputFilter.ToggleInvert();
		Debug.Log("THE END OF INVERT!!!");
		EventDispatcher.Instance.Dispatch("controlSabotageFromEnemyEnd", EventArgs.Empty);
	}

	public void Update()
	{
		if (!_ended)
		{
			_timeFromActivation += Time.deltaTime;
			if (_timeFromActivation > base.Context.Time)
			{
				_ended = true;
				ActionOnEnd();
			}
		}
	}

	public override void OnEnemyExecutes()
	{
		InputFilter.ToggleInvert();
		Debug.Log("CONTROL IS INVERTED!!!" + InputFilter.InvertCoefficentX);
		EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(6, null));
		EventDispatcher.Instance.Dispatch("controlSabotageLineFromEnemy", EventArgs.Empty);
	}

	public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
	{
		EventDispatcher.Instance.Dispatch("saboteurEffect", null);
		base.OnPlayerExecutes(powerUpExecutor);
	}
}
