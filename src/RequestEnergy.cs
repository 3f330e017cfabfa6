/*
 * Keeps a local copy of the player's energy in step with the server. Start registers a handler for
 * pl_energy_used replies and sends a request; each reply sets Energy and RechargeTime, copies the
 * energy to the network player and updates the top bar. Between replies, Update counts
 * RechargeTime down while energy is below MaxEnergy, adds a point when it runs out and asks the
 * server again. OnDestroy unregisters the reply type.
 */
using System;
using UnityEngine;

public class RequestEnergy : MonoBehaviour {
	#region HideInInspector properties
	[HideInInspector]
	public const int MaxEnergy = 10;
	[HideInInspector]
	public static readonly TimeSpan FullRechargeTime = TimeSpan.FromMinutes(8);
	#endregion HideInInspector properties

	private int _energy;
	public int Energy {
		get {
			return _energy;
		}
		set {
			_energy = value;
		}
	}
	public TimeSpan RechargeTime = TimeSpan.Zero;

	private class EnergyMessageAction : IMessageAction {
		private readonly RequestEnergy _parent;
		public EnergyMessageAction(RequestEnergy parent) {
			_parent = parent;
		}

		public string Type {
			get {
				return "pl_energy_used";
			}
		}
		public void UpdateAction(PlayerIOClient.Message message) {
		}

		public void InstantAction(PlayerIOClient.Message message) {
			var msg = new EnergyMessage(message);
			_parent.Energy = msg.Energy;
			_parent.RechargeTime = msg.TimeToRegenerate;
			Debug.Log("Receive Energy from server: energy: " + msg.Energy + " rechargetime: " + msg.TimeToRegenerate);
			PlayerIONetwork.Instance.Player.Energy = msg.Energy;

			var eventArgs = new SetEnergyValueEventArgs(msg.Energy);
			EventDispatcher.Instance.Dispatch("topBarSetEnergyValue", eventArgs);
		}
	}

	void Start () {
		var msgActions = new EnergyMessageAction(this);
		PlayerIONetwork.Instance.ServiceRoomMessenger.AddMessageType(msgActions);

		SendEnergyAsk();
	}

	void OnDestroy() {
		PlayerIONetwork.Instance.ServiceRoomMessenger.RemoveMessageType("pl_energy_used");
	}

	private static void SendEnergyAsk() {
		var msg = new EnergyMessage();
		PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(msg);
	}

	public static void SendEnergyUse() {
		var msg = new EnergyMessage {
			Use = true
		};
		
		PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(msg);
	}
	
	void Update () {
		// The top bar is told only when the whole-second count changes: 10.3 s minus a 0.5 s frame
		// gives 9.8, so 10 becomes 9 and one event goes out.
		var oldTime = (int)RechargeTime.TotalSeconds;
		if (Energy < MaxEnergy) {
			if (RechargeTime > TimeSpan.Zero) {
				RechargeTime -= TimeSpan.FromSeconds(Time.deltaTime);
			} else {
				// The SendEnergyAsk below lets a server reply overwrite this locally added point.
				Energy++;
				RechargeTime = FullRechargeTime;
				SendEnergyAsk();
			}
		}
		var newTime = (int)RechargeTime.TotalSeconds;
		if(newTime != oldTime) {
			var eventArgs = new SetEnergyValueEventArgs(Energy, newTime);
			EventDispatcher.Instance.Dispatch("topBarSetEnergyValue", eventArgs); 
		}
	}
}
