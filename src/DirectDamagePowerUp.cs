/*
 * Damage power-up with three variants chosen by context id. Used locally, it triggers the matching
 * strike effect and then sends the power-up to the server. Received from the enemy, it first
 * spends an active repair power-up instead of taking the hit. Otherwise it hands the hit message
 * to an effect event whose callback sends it.
 */
using System;
using UnityEngine;

internal class DirectDamagePowerUp : BasePowerUp
{
	private PowerUpExecutor _executor;

	private int _damage;

	public DirectDamagePowerUp(PowerUpContext context, PowerUpExecutor executor)
		: base(context)
	{
		_damage = context.Damage;
		_executor = executor;
	}

	public override void OnEnemyExecutes()
	{
		// Button i is taken to belong to context i; the first active repair button is hidden and
		// used, and the damage is dropped.
		for (int i = 0; i < _executor.PowerUpsContext.Count; i++)
		{
			PowerUpContext powerUpContext = _executor.PowerUpsContext[i];
			if (_executor.PowerUpButtons[i].activeSelf && powerUpContext.Type == "repair")
			{
				_executor.PowerUpButtons[i].SetActive(false);
				PlayerIONetwork.Instance.Player.UsePowerUp(i);
				return;
			}
		}
		// The hit targets the local player and carries an empty damager id.
		PlayerHitMessage playerHitMessage = new PlayerHitMessage
		{
			TargetId = PlayerIONetwork.Instance.Player.ConnectUserId,
			DamagerId = string.Empty
		};
		playerHitMessage.Damage = _damage;
		// With an id other than pu-d1, pu-d2 or pu-d3, no hit is sent at all.
		if (base.Context.Id.Equals("pu-d1"))
		{
			// Sending happens inside the callback, so the hit reaches the server only if the
			// effect listener invokes it.
			EventDispatcher.Instance.Dispatch("artillerStrikeFromeEnemyEffect", new ActionEventArgs(delegate
			{
				PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(playerHitMessage);
				EventDispatcher.Instance.Dispatch("shakeCamera", EventArgs.Empty);
				EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(1, null));
				EventDispatcher.Instance.Dispatch("sparksOnCabinEffect", EventArgs.Empty);
			}, 0f));
		}
		else if (base.Context.Id.Equals("pu-d2"))
		{
			EventDispatcher.Instance.Dispatch("airStrikeFromEnemyEffect", new ActionEventArgs(delegate
			{
				PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(playerHitMessage);
				EventDispatcher.Instance.Dispatch("shakeCamera", EventArgs.Empty);
				EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(0, null));
				EventDispatcher.Instance.Dispatch("sparksOnCabinEffect", EventArgs.Empty);
			}, 1f));
		}
		else if (base.Context.Id.Equals("pu-d3"))
		{
			// For this variant the sound plays at once rather than inside the callback.
			EventDispatcher.Instance.Dispatch("powerUpPlaySounds", new SoundEventArgs(8, null));
			EventDispatcher.Instance.Dispatch("orbitalStrikeFromEnemyEffect", new ActionEventArgs(delegate
			{
				PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(playerHitMessage);
				EventDispatcher.Instance.Dispatch("shakeCamera", EventArgs.Empty);
				EventDispatcher.Instance.Dispatch("sparksOnCabinEffect", EventArgs.Empty);
			}, 0.6f));
		}
	}

	public override void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
	{
		// An id other than the three listed plays no effect but is still sent to the server.
		if (base.Context.Id.Equals("pu-d1"))
		{
			EventDispatcher.Instance.Dispatch("artilleryStrikeEffect", EventArgs.Empty);
		}
		else if (base.Context.Id.Equals("pu-d2"))
		{
			EventDispatcher.Instance.Dispatch("airStrikeEffect", EventArgs.Empty);
		}
		else if (base.Context.Id.Equals("pu-d3"))
		{
			EventDispatcher.Instance.Dispatch("orbitalStrikeEffect", EventArgs.Empty);
		}
		base.OnPlayerExecutes(powerUpExecutor);
	}
}
