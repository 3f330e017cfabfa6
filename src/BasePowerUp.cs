/*
 * Shared base for power-ups: using one locally sends a message built from the context to the fight
 * room, each subclass defines what happens on the enemy side, and statistic events are raised from
 * a type parameter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BasePowerUp : IPowerUp
{
	private readonly PowerUpMessage _powerUpMessage;

	public PowerUpContext Context { get; set; }

	public BasePowerUp(PowerUpContext context)
	{
		Context = context;
		// Built once from the context and reused on every send.
		_powerUpMessage = new PowerUpMessage(Context);
	}

	public virtual void OnPlayerExecutes(PowerUpExecutor powerUpExecutor)
	{
		SendToServer();
	}

	private void SendToServer()
	{
		// With no fight room messenger the send is skipped silently.
		if (PlayerIONetwork.Instance.FightRoomMessenger != null)
		{
			PlayerIONetwork.Instance.FightRoomMessenger.SendMessage(_powerUpMessage);
			Debug.Log("powerup send " + _powerUpMessage.Context.Id);
		}
	}

	public abstract void OnEnemyExecutes();

	public void AddToStatistics(Dictionary<string, string> parameters)
	{
		// The type key must be present; blind, inversion and weapon-block count as one statistic,
		// damage as another, and other types raise none.
		string text = parameters["type"];
		switch (text)
		{
		case "blind":
		case "inversion":
		case "weaponBlock":
			EventDispatcher.Instance.Dispatch("scoundrelPowerUp", new EventArgs());
			break;
		case "damage":
			EventDispatcher.Instance.Dispatch("fullyEauipedPowerUp", new EventArgs());
			break;
		}
	}
}
