/*
 * Shows the local player's profile. OnEnable fills name, mech and rank at once from the in-memory
 * player. It then loads or creates the PlayerStatistics record for the connected user, fills wins,
 * losses and battles when it arrives, and caches them as strings in PlayerPrefs. The name can be
 * edited in place; confirming pushes the new name to the player, announces it through
 * userNameChanged and saves it.
 */
using UnityEngine;
using PlayerIOClient;
using System;
using Assets.Scripts.Helpers;

public class PlayerProfile : MonoBehaviour
{
	public UILabel Name;
	public UILabel Mech;
	public UILabel Wins;
	public UILabel Loses;
	public UILabel Battles;
	public UILabel Awards;
	public UILabel Rating;

	public UIInput NameEdit;
	public GameObject EditButton;
	public GameObject EditOkButton;
	public GameObject FacebookReward;
	
	private bool _isEditingName;
	private bool _crazyAnimation;

	void OnEnable()
	{
		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player;
		
		Name.text = player.UserName;
		Mech.text = player.CurrentMechContext.Body.Name;
		Wins.text = "-";
		Loses.text = "-";
		Battles.text = "-";
		Awards.text = "-";
		Rating.text = player.Rank.ToString();

		// The reward marker is visible only while the player has not yet received it.
		FacebookReward.SetActive(!player.ReceivedFacebookReward);

		PlayerIONetwork.Instance.Client.BigDB.LoadOrCreate("PlayerStatistics", PlayerIONetwork.Instance.Client.ConnectUserId, delegate(DatabaseObject stats)
		{
			Wins.text = stats.GetUInt("Wins", 0).ToString();
			Loses.text = stats.GetUInt("LoseCount", 0).ToString();
			Battles.text = (stats.GetUInt("Wins", 0) + stats.GetUInt("LoseCount", 0)).ToString();
			Awards.text = "0";

			PlayerPrefs.SetString("playerwins", stats.GetUInt("Wins", 0).ToString());
			PlayerPrefs.SetString("playerloses", stats.GetUInt("LoseCount", 0).ToString());
			// Battles is stored as wins plus losses, matching the label set above.
			PlayerPrefs.SetString("playerbattles", (stats.GetUInt("Wins", 0) + stats.GetUInt("LoseCount", 0)).ToString());
			PlayerPrefs.SetString("playerawards", "0");

			
			_crazyAnimation = false;
			return;
		});
	}
	
	private void Update()
	{
		if (_crazyAnimation)
		{
			DoHarlemShake();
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
	
	private string randomValue(int length)
	{
		string chars = "/|\\-";
		
		string value = string.Empty;
		for (int i = 0; i < length; i++)
		{
			value += chars[UnityEngine.Random.Range(0, chars.Length)];
		}
		
		return value;
	}

	public void OnEditName()
	{
		SetEditMode(true);
		NameEdit.text = Name.text;
	}
	
	public void OnEditOk()
	{
		// Names shorter than three characters are ignored, and the panel stays in edit mode.
		if (NameEdit.text.Length < 3)
		{
			return;
		}
		
		SetEditMode(false);
		Name.text = NameEdit.text;
		
		Assets.Scripts.Network.SyncPlayer player = PlayerIONetwork.Instance.Player;
		player.UserName = NameEdit.text;
		// The name label, the player object and listeners are all updated before SaveToDb is
		// called.
		EventDispatcher.Instance.Dispatch("userNameChanged", new UserNameChangedEventArgs(player.UserName));
		player.SaveToDb();
	}
	
	public void SetEditMode(bool edit)
	{
		// The input field and OK button are shown while the name label and edit button are hidden,
		// and the reverse when edit is false.
		NameEdit.gameObject.SetActive(edit);
		Name.gameObject.SetActive(!edit);
		EditButton.SetActive(!edit);
		EditOkButton.SetActive(edit);
	}
	
	public void Close()
	{
		gameObject.SetActive(false);
	}
}
