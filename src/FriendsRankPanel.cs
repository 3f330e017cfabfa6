/*
 * Builds the friends leaderboard in two network stages. Enabling the panel calls RefreshScore,
 * which shows the loading indicator and asks BigDB for up to 500 Friends rows under the
 * FriendRequests index for the local user. Each returned row starts a separate Leaderboard lookup
 * of its FromPlayerID. Each reply adds one row item to the grid as it arrives, so rows follow
 * reply order, not rank.
 */
using Assets.Scripts.Network;
using PlayerIOClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendsRankPanel : MonoBehaviour
{
	public List<PlayerScore> Scores = new List<PlayerScore>();

	public Transform ScrollListGrid;

	public GameObject ItemPrefab;

	public GameObject Loading;

	/// <summary>
	/// Counts friend rows added since the last friend list arrived; it is reset when the list loads
	/// and passed on as the row index.
	/// </summary>
	private int _index;

	public void RefreshScore()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		string connectUserId = player.ConnectUserId;
		this.Loading.SetActive(true);
		PlayerIONetwork.Instance.Client.BigDB.LoadRange("Friends", "FriendRequests", new object[]
		{
			connectUserId,
			0
		}, null, null, 500, new PlayerIOClient.Callback<DatabaseObject[]>(this.OnSuccessLoadList));
	}

	private void OnEnable()
	{
		this.RefreshScore();
		GoogleAnalytics.SendView("Leaderboard Friends");
	}

	private void OnSuccessLoadList(DatabaseObject[] result)
	{
		// Object.Destroy takes effect at the end of the frame, so childCount stays fixed while
		// this loop runs and every old row is removed.
		for (int i = 0; i < this.ScrollListGrid.transform.childCount; i++)
		{
			Transform child = this.ScrollListGrid.transform.GetChild(i);
			UnityEngine.Object.Destroy(child.gameObject);
		}
		this._index = 0;
		// With no friends no lookups follow, so the loading indicator is hidden here instead of in
		// OnSuccessLoadFriend.
		if (result.Length == 0)
		{
			this.Loading.SetActive(false);
		}
		for (int j = 0; j < result.Length; j++)
		{
			DatabaseObject databaseObject = result[j];
			PlayerIONetwork.Instance.Client.BigDB.LoadSingle("Leaderboard", "UserId", new object[]
			{
				databaseObject.GetString("FromPlayerID")
			}, new PlayerIOClient.Callback<DatabaseObject>(this.OnSuccessLoadFriend));
		}
	}

	private void OnSuccessLoadFriend(DatabaseObject result)
	{
		// A friend without a Leaderboard record comes back null and adds no row.
		if (result == null)
		{
			return;
		}
		this.Loading.SetActive(false);
		PlayerScore playerScore = new PlayerScore();
		playerScore.UserId = result.GetString("UserID");
		playerScore.UserName = result.GetString("UserName");
		playerScore.Rank = result.GetInt("Rank");
		playerScore.Level = result.GetUInt("Level");
		this.Scores.Add(playerScore);
		this.AddScoreToScrollList(playerScore, this._index);
		this._index++;
	}

	private void AddScoreToScrollList(PlayerScore score, int index)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.ItemPrefab) as GameObject;
		FriendRankItem component = gameObject.GetComponent<FriendRankItem>();
		component.Init(score);
		gameObject.GetComponent<UIDragPanelContents>().draggablePanel = base.GetComponent<UIDraggablePanel>();
		gameObject.transform.parent = this.ScrollListGrid;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		this.ScrollListGrid.GetComponent<UIGrid>().repositionNow = true;
	}
}
