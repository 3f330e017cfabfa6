/*
 * Sends a CheckFriendRequestsMessage through the service room every Interval seconds (15 by
 * default), timing by summing frame deltas.
 */
using UnityEngine;

public class CheckFriendRequests : MonoBehaviour
{
	private float sinceLastRequest;
	public float Interval = 15.0f;
	
	private void Update()
	{
		sinceLastRequest += Time.deltaTime;
		if (sinceLastRequest > Interval)
		{
			sinceLastRequest = 0;
			
			SendRequest();
		}
	}
	
	private void SendRequest()
	{
		var message = new CheckFriendRequestsMessage();
		PlayerIONetwork.Instance.ServiceRoomMessenger.SendMessage(message);
	}
}
