/*
 * Fills an opponent's profile panel from two separate BigDB loads for the same user id. One reads
 * the PlayerObjects record for name, rating and current mech. The other loads or creates the
 * PlayerStatistics record for wins and losses. When no PlayerObjects record exists, the user is
 * looked up among the level room's players, or taken as the room's opponent, and generated stats
 * kept in PlayerPrefs replace the loaded ones. While either flag is set, Update overwrites labels
 * with random spinner characters each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerIOClient;
using System;
using Assets.Scripts.Helpers;
using Assets.Scripts.Network;

public class EnemyProfile : MonoBehaviour
{
	public UILabel Name;
	public UILabel Mech;
	public UILabel Wins;
	public UILabel Loses;
	public UILabel Battles;
	public UILabel Awards;
	public UILabel Rating;
	
	private bool _crazyAnimation;
	private bool _crazyAnimation2;

	public void Init(string userId)
	{
		GetComponent<ProfileImage>().Init(userId);
		Name.text = "-";
		Mech.text = "-";

		// player and statsLoaded are shared by both callbacks, which may finish in either order.
		// Whichever finishes second sees the other's result and calls ApplyAIStats, so generated
		// stats are applied once a fallback player and a non-null statistics record have both
		// arrived.
		Assets.Scripts.Network.SyncPlayer player = null;
		bool statsLoaded = false;
		PlayerIONetwork.Instance.Client.BigDB.Load("PlayerObjects", userId, delegate(DatabaseObject dbObject)
		{
			if (dbObject == null)
			{
				Name.text = "-";
				Mech.text = "-";

				player = PlayerIONetwork.Instance.LevelRoom.Players.Find(o => o.ConnectUserId == userId);
				if (player == null)
				{
					player = PlayerIONetwork.Instance.LevelRoom.Opponent;
				}

				if (player != null)
				{
					Name.text = player.UserName;
					Mech.text = player.CurrentMechContext.Body.Name;
					if (statsLoaded)
					{
						ApplyAIStats(userId);
					}
				}

				_crazyAnimation2 = false;
				return;
			}
			
			// A missing Rank field falls back to the local player's rank rather than zero.
			Rating.text = dbObject.GetInt("Rank", PlayerIONetwork.Instance.Player.Rank).ToString();
			Name.text = dbObject.GetString("UserName", "anonym");
			
			int currentMechIndex = dbObject.GetInt("CurrentMechIndex", 0);
			MechConstructor mechConstructor = MechConstructor.Instance;
			
			List<MechContext> mechsChosen = new List<MechContext>();
			var mechs = dbObject.GetArray("Mechs");
			if (mechs == null)
			{
				MechContext mechContext = mechConstructor.GetContext("mech1");
				mechsChosen.Add(mechContext);
			}
			else
			{
				// Each Mechs element is itself an array whose first entry is the mech name; a
				// missing name resolves to mech1.
				foreach (DatabaseArray mechName in mechs)
				{
					MechContext mechContext = mechConstructor.GetContext(mechName.GetString(0, "mech1"));
					mechsChosen.Add(mechContext);
				}
			}
			
			// CurrentMechIndex picks from the resolved list in stored order, e.g. Mechs [mech2,
			// mech5] with index 1 shows the body name of the mech5 context.
			Mech.text = mechsChosen[currentMechIndex].Body.Name;

			_crazyAnimation2 = false;
		});
		
		Wins.text = "-";
		Loses.text = "-";
		Battles.text = "-";
		Awards.text = "-";
		Rating.text = "-";
		PlayerIONetwork.Instance.Client.BigDB.LoadOrCreate("PlayerStatistics", userId, delegate(DatabaseObject stats)
		{
			if (stats == null)
			{
				Wins.text = "-";
				Loses.text = "-";
				Battles.text = "-";
				Awards.text = "-";
				Rating.text = "-";

				_crazyAnimation = false;
				return;
			}
			
			Wins.text = stats.GetUInt("Wins", 0).ToString();
			Loses.text = stats.GetUInt("LoseCount", 0).ToString();
			// Battles is derived as wins plus losses, e.g. 12 + 5 = 17, and awards always show 0.
			Battles.text = (stats.GetUInt("Wins", 0) + stats.GetUInt("LoseCount", 0)).ToString();
			Awards.text = "0";

			statsLoaded = true;
			if (player != null)
			{
				ApplyAIStats(userId);
			}

			
			_crazyAnimation = false;
			return;
		}, delegate(PlayerIOError value)
		{
			Wins.text = "-";
			Loses.text = "-";
			Battles.text = "-";
			Awards.text = "-";
			Rating.text = "-";
			
			_crazyAnimation = false;
			Debug.LogWarning("could not load playerstatistics for " + userId + " : " + value.Message);
			return;
		});
	}

	private void ApplyAIStats(string userId)
	{
		// Esta AI tiene las estadísticas random calculadas entre 150 y 1000, para que todos tengan valores distintos y sean persistentes
		int randomWins = PlayerPrefs.GetInt("Wins-" + userId, UnityEngine.Random.Range(150, 1000));
		int randomLoses = PlayerPrefs.GetInt("Loses-" + userId, UnityEngine.Random.Range(150, 1000));
		int randomBattles = PlayerPrefs.GetInt("Battles-" + userId, randomWins + randomLoses);
		int randomAwards = 0;

		PlayerPrefs.SetInt("Wins-" + userId, randomWins);
		PlayerPrefs.SetInt("Loses-" + userId, randomLoses);
		PlayerPrefs.SetInt("Battles-" + userId, randomBattles);

		Wins.text = randomWins.ToString();
		Loses.text = randomLoses.ToString();
		Battles.text = randomBattles.ToString();
		Awards.text = randomAwards.ToString();
		// Rating shows the local player's rank, not a value stored for this user.
		Rating.text = PlayerIONetwork.Instance.Player.Rank.ToString();
	}

	private void Update()
	{
		if (_crazyAnimation)
		{
			DoHarlemShake();
		}

		if (_crazyAnimation2)
		{
			DoHarlemShake2();
		}
	}

	private void DoHarlemShake()
	{
		Wins.text = randomValue(2);
		Loses.text = randomValue(2);
		Battles.text = randomValue(2);
		Awards.text = randomValue(2);
		Rating.text = randomValue(5);
	}

	private void DoHarlemShake2()
	{
		Name.text = randomValue(6);
		Mech.text = randomValue(8);
	}
	
	/// <summary>
	/// Builds a string of the given length from four spinner characters, each chosen independently
	/// at random.
	/// </summary>
	private string randomValue(int length)
	{
		string chars = "-\\|/";
		
		string value = string.Empty;
		for (int i = 0; i < length; i++)
		{
			value += chars[UnityEngine.Random.Range(0, chars.Length)];
		}
		
		return value;
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
