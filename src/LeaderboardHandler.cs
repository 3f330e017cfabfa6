/*
 * Switches leaderboard tabs: OnLeague, OnTopPlayers and OnFriends activate Panels entry 0, 1 or 2
 * and deactivate every other entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardHandler : MonoBehaviour
{
	public List<GameObject> Panels = new List<GameObject>();

	private void OnLeague()
	{
		this.SetActivePanel(0);
	}

	private void OnTopPlayers()
	{
		this.SetActivePanel(1);
	}

	private void OnFriends()
	{
		this.SetActivePanel(2);
	}

	private void SetActivePanel(int index)
	{
		for (int i = 0; i < this.Panels.Count; i++)
		{
			this.Panels[i].SetActive(i == index);
		}
	}
}
