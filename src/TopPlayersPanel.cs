/*
 * Shows the global top list. Enabling the panel calls RefreshScore, which loads the first 100
 * Leaderboard rows in Rank index order and shows the loading indicator. The reply replaces the
 * grid's rows with one LeaderboardPlayerItem per record, in that order.
 */
using Assets.Scripts.Network;
using PlayerIOClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TopPlayersPanel : MonoBehaviour
{
	public Transform ScrollListGrid;

	public GameObject ItemPrefab;

	public GameObject Loading;

	public List<PlayerScore> Scores = new List<PlayerScore>();

	public void RefreshScore()
	{
		// No path or bounds are given, so the range starts at the beginning of the index.
		PlayerIONetwork.Instance.Client.BigDB.LoadRange("Leaderboard", "Rank", null, null, null, 100, new PlayerIOClient.Callback<DatabaseObject[]>(this.OnSuccessLoadList));
		this.Loading.SetActive(true);
	}

	private void OnEnable()
	{
		this.RefreshScore();
		GoogleAnalytics.SendView("Leaderboard Top Players");
	}

	public void Init()
	{
	}

	private void OnSuccessLoadList(DatabaseObject[] result)
	{
		// Destroy takes effect at frame end, so the child count stays fixed and every old row is
		// removed.
		for (int i = 0; i < this.ScrollListGrid.transform.childCount; i++)
		{
			Transform child = this.ScrollListGrid.transform.GetChild(i);
			UnityEngine.Object.Destroy(child.gameObject);
		}
		int index = 0;
		this.Loading.SetActive(false);
		for (int j = 0; j < result.Length; j++)
		{
			DatabaseObject databaseObject = result[j];
			PlayerScore playerScore = new PlayerScore();
			// Missing fields fall back to an empty id and name, rank 1000 and level 1.
			playerScore.UserId = databaseObject.GetString("UserID", string.Empty);
			playerScore.UserName = databaseObject.GetString("UserName", string.Empty);
			playerScore.Rank = databaseObject.GetInt("Rank", 1000);
			playerScore.Level = databaseObject.GetUInt("Level", 1u);
			this.Scores.Add(playerScore);
			this.AddScoreToScrollList(playerScore, index);
			index++;
		}
	}

	private void AddScoreToScrollList(PlayerScore score, int index)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.ItemPrefab) as GameObject;
		LeaderboardPlayerItem component = gameObject.GetComponent<LeaderboardPlayerItem>();
		// Even indices, displayed as positions 1, 3, 5, get the stripe; the local player's row
		// gets the player style.
		component.Init(index, score, index % 2 == 0, PlayerIONetwork.Instance.Player.ConnectUserId == score.UserId);
		gameObject.GetComponent<UIDragPanelContents>().draggablePanel = base.GetComponent<UIDraggablePanel>();
		gameObject.transform.parent = this.ScrollListGrid;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		this.ScrollListGrid.GetComponent<UIGrid>().repositionNow = true;
	}
}
