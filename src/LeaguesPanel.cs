/*
 * Shows the local player's current league, with header labels for name, tier, date span and time
 * left above a ranked member list. RefreshScore reads League, LeagueDate and LeagueGroup from the
 * player's database object and then issues two independent BigDB requests. The member list fills
 * the grid in OnSuccessLoadList, and the league record sets the header in OnSuccessLoadLeague.
 * Enabling the panel refreshes it and sends an analytics view.
 */
using Assets.Scripts.Network;
using PlayerIOClient;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeaguesPanel : MonoBehaviour
{
	public List<PlayerScore> Scores;

	public Transform ScrollListGrid;

	public GameObject ItemPrefab;

	public UILabel Name;

	public UILabel TypeLeague;

	public UILabel Date;

	public UILabel TimeLeft;

	public GameObject Loading;

	/// <summary>
	/// Label colors for each league tier, keyed by lowercase tier name.
	/// </summary>
	private Dictionary<string, Color> _colorTypeLeague;

	public LeaguesPanel()
	{
		this.Scores = new List<PlayerScore>();
		Dictionary<string, Color> leagueColors = new Dictionary<string, Color>();
		leagueColors.Add("gold", new Color(0.9098039f, 0.8f, 0.003921569f));
		leagueColors.Add("silver", new Color(0.63529414f, 0.6431373f, 0.654902f));
		leagueColors.Add("bronze", new Color(0.95686275f, 0.5764706f, 0.11764706f));
		this._colorTypeLeague = leagueColors;
	}

	public void RefreshScore()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		// Without a loaded player record nothing is shown or requested.
		if (player.DbObject == null)
		{
			return;
		}
		string league = player.DbObject.GetString("League", string.Empty);
		DateTime dateTime = player.DbObject.GetDateTime("LeagueDate", DateTime.MaxValue);
		int leagueGroup = player.DbObject.GetInt("LeagueGroup", 0);
		// A player not placed in any league gets a dash in every header label and triggers no
		// requests.
		if (league.Equals(string.Empty))
		{
			this.Date.text = "-";
			this.Name.text = "-";
			this.TypeLeague.text = "-";
			this.TimeLeft.text = "-";
			this.Loading.SetActive(false);
			return;
		}
		this.Loading.SetActive(true);
		// Loads up to 100 Leaderboard rows whose UserLeague index starts with this league, date
		// and group.
		PlayerIONetwork.Instance.Client.BigDB.LoadRange("Leaderboard", "UserLeague", new object[]
		{
			league,
			dateTime,
			leagueGroup
		}, null, null, 100, new PlayerIOClient.Callback<DatabaseObject[]>(this.OnSuccessLoadList));
		PlayerIONetwork.Instance.Client.BigDB.Load("Leagues", league, new PlayerIOClient.Callback<DatabaseObject>(this.OnSuccessLoadLeague));
		// LeagueDate is taken as the end of the span and the start is seven days earlier, both
		// formatted MM.dd.yy.
		this.Date.text = (dateTime - TimeSpan.FromDays(7.0)).ToString("MM.dd.yy") + "-" + dateTime.ToString("MM.dd.yy");
		DateTime now = DateTime.Now;
		// Remaining time shows whole days and leftover hours, so 2 days 5 hours 40 minutes gives
		// "2d 5h"; an end already past shows "0d 0h".
		if (now < dateTime)
		{
			TimeSpan timeSpan = dateTime - now;
			this.TimeLeft.text = timeSpan.Days.ToString() + "d " + timeSpan.Hours.ToString() + "h";
		}
		else
		{
			this.TimeLeft.text = "0d 0h";
		}
	}

	private void OnEnable()
	{
		this.RefreshScore();
		GoogleAnalytics.SendView("Leaderboard Leagues");
	}

	private void OnSuccessLoadList(DatabaseObject[] result)
	{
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
			playerScore.UserId = databaseObject.GetString("UserID");
			playerScore.UserName = databaseObject.GetString("UserName");
			playerScore.Rank = databaseObject.GetInt("Rank");
			playerScore.Level = databaseObject.GetUInt("Level");
			this.Scores.Add(playerScore);
			this.AddScoreToScrollList(playerScore, index);
			index++;
		}
	}

	private void OnSuccessLoadLeague(DatabaseObject result)
	{
		if (result == null)
		{
			return;
		}
		string leagueName = result.GetString("Name");
		string[] words = leagueName.Split(new char[]
		{
			' '
		});
		// The last word of the league name is the tier: a three-word name ending in Gold shows its
		// first two words after the localized prefix, and "Gold" in the gold color.
		string leagueType = words[words.Length - 1];
		this.Name.text = StringLocalization.Instance.Get("Han-LeaderBoard-CurrentLeague") + leagueName.Replace(" " + leagueType, string.Empty);
		this.TypeLeague.text = leagueType;
		// The tier must be gold, silver or bronze in any letter case, or the dictionary lookup
		// throws KeyNotFoundException.
		this.TypeLeague.color = this._colorTypeLeague[leagueType.ToLower()];
	}

	private void AddScoreToScrollList(PlayerScore score, int index)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(this.ItemPrefab) as GameObject;
		LeaderboardPlayerItem component = gameObject.GetComponent<LeaderboardPlayerItem>();
		// Even indices get the stripe, and the row whose user id equals the local player's gets
		// the player style.
		component.Init(index, score, index % 2 == 0, PlayerIONetwork.Instance.Player.ConnectUserId == score.UserId);
		gameObject.GetComponent<UIDragPanelContents>().draggablePanel = base.GetComponent<UIDraggablePanel>();
		gameObject.transform.parent = this.ScrollListGrid;
		gameObject.transform.localScale = Vector3.one;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		this.ScrollListGrid.GetComponent<UIGrid>().repositionNow = true;
	}
}
