/*
 * Builds the level-up screen for a newly reached level and applies its effects. Init credits the
 * currency rewards and fills NewItemsList with mechs that unlock at this level, upgrades for owned
 * mechs, and weapon upgrades for the highest unlocked owned mech. It also flags the matching
 * MechsUnread entries. Names found in the player's UnlockedItems are removed instead of flagged,
 * through IsThingUnlocked and SetThingUnlocked. Init ends by recording the shown level and saving,
 * and the Facebook button can post the level for a soft currency bonus.
 */
using Assets.Scripts.Network;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelUpPopup : MonoBehaviour
{
	public UILabel LevelLabel;

	public GameObject NewItemsList;

	public GameObject RewardList;

	public GameObject FacebookButton;

	public GameObject NewItemPrefab;

	public LevelUpReward EnergyRewardPrefab;

	public LevelUpReward SoftCurrencyRewardPrefab;

	public LevelUpReward HardCurrencyRewardPrefab;

	public LevelUpReward PowerUpRewardPrefab;

	private int _level;

	public void Init(int level)
	{
		this._level = level;
		this.LevelLabel.text = string.Format("{0} {1}", level, StringLocalization.Instance.Get("Han-Popups-levelAchieved"));
		GameObject hardCurrencyRow = NGUITools.AddChild(this.RewardList, this.HardCurrencyRewardPrefab.gameObject);
		int hardCurrencyReward = 1;
		// Hard currency is 1 on every level-up except level 2, which gives 20.
		if (level == 2)
		{
			hardCurrencyReward = 20;
		}
		hardCurrencyRow.GetComponent<LevelUpReward>().Value.text = hardCurrencyReward.ToString();
		PlayerIONetwork.Instance.Player.HardCurrency += hardCurrencyReward;
		int softCurrencyReward = (int)GameEconomics.Instance.LevelReward(level);
		if (softCurrencyReward > 0)
		{
			GameObject softCurrencyRow = NGUITools.AddChild(this.RewardList, this.SoftCurrencyRewardPrefab.gameObject);
			softCurrencyRow.GetComponent<LevelUpReward>().Value.text = softCurrencyReward.ToString();
			// A second reward row shifts the list 160 units to the left.
			this.RewardList.transform.localPosition = new Vector3(this.RewardList.transform.localPosition.x - 160f, this.RewardList.transform.localPosition.y, this.RewardList.transform.localPosition.z);
			PlayerIONetwork.Instance.Player.SoftCurrency += softCurrencyReward;
		}
		MechConstructor mechConstructor = ItemsConstructor<MechConstructor, MechContext>.Instance;
		{
			foreach (KeyValuePair<string, MechContext> entry in mechConstructor.GetContexts())
			{
				KeyValuePair<string, MechContext> mech = entry;
				// Only mechs with a corporation other than Cult that unlock exactly at this level,
				// and that the player doesn't own by body name, are listed as new.
				if (mech.Value.Body.Corporation != null && mech.Value.Body.Corporation != MechCorporation.Cult && mech.Value.Body.UnlockLevel == level)
				{
					if (PlayerIONetwork.Instance.Player.Mechs.FirstOrDefault((MechContext o) => o.Body.Name == mech.Value.Body.Name) == null)
					{
						NewItemLevelUpPrefab newMechItem = NGUITools.AddChild(this.NewItemsList, this.NewItemPrefab).GetComponent<NewItemLevelUpPrefab>();
						newMechItem.Init(mech.Value, LevelUpItemType.NewMech);
						newMechItem.Preview.atlas = newMechItem.MechPreviewAtlas;
						newMechItem.Preview.spriteName = mech.Value.Body.Icon;
						newMechItem.Description.text = "New Item";
						MechUnread mechUnread = PlayerIONetwork.Instance.Player.MechsUnread.FirstOrDefault((MechUnread o) => o.Mechid == mech.Value.Name);
						if (mechUnread != null)
						{
							mechUnread.NewMech = true;
						}
					}
				}
			}
		}
		foreach (MechContext ownedMech in PlayerIONetwork.Instance.Player.Mechs)
		{
			MechContext mech = ownedMech;
			// Owned mechs unlocked in the previous four levels qualify, e.g. unlock 10 at level 12
			// (10 < 12 < 15); with UpgradeLevel up to 2 the row reads "Upgrade 3".
			if (mech.Body.Corporation != MechCorporation.Cult && mech.Body.UnlockLevel + 5 > level && mech.Body.UnlockLevel < level)
			{
				if (mech.UpgradeLevel + mech.Body.UnlockLevel <= level)
				{
					NewItemLevelUpPrefab mechUpgradeItem = NGUITools.AddChild(this.NewItemsList, this.NewItemPrefab).GetComponent<NewItemLevelUpPrefab>();
					mechUpgradeItem.Init(mech, LevelUpItemType.MechUpgrade);
					mechUpgradeItem.Preview.atlas = mechUpgradeItem.MechPreviewAtlas;
					mechUpgradeItem.Preview.spriteName = mech.Body.Icon;
					mechUpgradeItem.Description.text = "Upgrade " + (level - mech.Body.UnlockLevel + 1);
					MechUnread mechUnread = PlayerIONetwork.Instance.Player.MechsUnread.FirstOrDefault((MechUnread o) => o.Mechid == mech.Name);
					if (mechUnread != null)
					{
						// An UnlockedItems entry for this mech is removed instead of flagging the
						// armor upgrade as unread.
						if (this.IsThingUnlocked(mech.Name))
						{
							this.SetThingUnlocked(mech.Name, false);
						}
						else
						{
							mechUnread.NewArmorUpgrade = true;
						}
					}
				}
			}
		}
		// topMech starts as the first owned non-Cult mech unlocked by this level, or the current
		// mech if none qualifies. The loop below raises it to the mech with the highest unlock
		// level not above this level.
		MechContext topMech = PlayerIONetwork.Instance.Player.Mechs.FirstOrDefault((MechContext o) => o.Body.UnlockLevel <= level && o.Body.Corporation != MechCorporation.Cult);
		if (topMech == null)
		{
			topMech = PlayerIONetwork.Instance.Player.CurrentMechContext;
		}
		{
			foreach (MechContext mech in from o in PlayerIONetwork.Instance.Player.Mechs
			where o.Body.Corporation != MechCorporation.Cult
			select o)
			{
				if (mech.Body.UnlockLevel > topMech.Body.UnlockLevel && mech.Body.UnlockLevel <= level)
				{
					topMech = mech;
				}
				if (mech.Body.UnlockLevel <= level && mech.Body.UnlockLevel + 5 >= level)
				{
					// For each mech unlocked within the last five levels, topMech's unread record
					// gets weapon upgrade flags, using topMech's value at this point of the loop.
					MechUnread mechUnread = PlayerIONetwork.Instance.Player.MechsUnread.FirstOrDefault((MechUnread o) => o.Mechid == topMech.Name);
					if (mechUnread != null)
					{
						for (int i = 0; i < topMech.Weapons.Count; i++)
						{
							WeaponContext weaponContext = topMech.Weapons[i];
							if (weaponContext.UnlockLevel < level && weaponContext.UnlockLevel + 5u > level && mechUnread.WeaponsUpgrades.Count > i)
							{
								// Each weapon has two upgrade slots, 2i and 2i+1, so weapon 1 uses
								// slots 2 and 3; keys join the loop mech's name, the weapon name
								// and the slot.
								string firstUpgradeKey = mech.Name + "-" + weaponContext.Name + "-" + i * 2;
								string secondUpgradeKey = mech.Name + "-" + weaponContext.Name + "-" + (i * 2 + 1);
								// A slot counts once the level reaches the weapon's unlock level
								// plus that slot's upgrade value; a matching UnlockedItems key is
								// removed, otherwise the slot is flagged unread.
								if (weaponContext.UnlockLevel + topMech.WeaponUpgrades[i * 2] <= level)
								{
									if (this.IsThingUnlocked(firstUpgradeKey))
									{
										this.SetThingUnlocked(firstUpgradeKey, false);
									}
									else
									{
										mechUnread.WeaponsUpgrades[i * 2] = true;
									}
								}
								if (weaponContext.UnlockLevel + topMech.WeaponUpgrades[i * 2 + 1] <= level)
								{
									if (this.IsThingUnlocked(secondUpgradeKey))
									{
										this.SetThingUnlocked(secondUpgradeKey, false);
									}
									else
									{
										mechUnread.WeaponsUpgrades[i * 2 + 1] = true;
									}
								}
							}
						}
					}
				}
			}
			for (int j = 0; j < topMech.Weapons.Count; j++)
			{
				WeaponContext weaponContext = topMech.Weapons[j];
				if (weaponContext.UnlockLevel < level && weaponContext.UnlockLevel + 5u > level)
				{
					NewItemLevelUpPrefab weaponUpgradeItem = NGUITools.AddChild(this.NewItemsList, this.NewItemPrefab).GetComponent<NewItemLevelUpPrefab>();
					weaponUpgradeItem.Init(topMech, weaponContext);
					weaponUpgradeItem.Preview.atlas = weaponUpgradeItem.WeaponPreviewAtlas[weaponContext.Type];
					// A weapon unlocked at 8 shows "Upgrade 3" at level 10.
					weaponUpgradeItem.Description.text = string.Format("Upgrade {0}", level - weaponContext.UnlockLevel + 1L);
					string skinId = topMech.SkinId;
					// An empty skin id falls back to the OldRusty skin, and a weapon without the
					// chosen skin uses a fixed preview sprite.
					if (skinId == string.Empty)
					{
						skinId = "OldRusty";
					}
					SkinContext skinContext = weaponContext.Skins.FirstOrDefault((SkinContext o) => o.Id == skinId);
					if (skinContext == null)
					{
						weaponUpgradeItem.Preview.spriteName = "mg-oldrustymg";
					}
					else
					{
						weaponUpgradeItem.Preview.spriteName = skinContext.PreviewIcon;
					}
				}
			}
		}
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		// Records the player's current Level, not the level argument, then saves and reports the
		// event.
		player.LastLevelUpPopupLevel = player.Level;
		player.SaveToDb();
		GoogleAnalytics.SendEvent("Player", "Level Up", string.Empty, 0L);
	}

	private bool IsThingUnlocked(string name)
	{
		// True when the name appears in the player's UnlockedItems list.
		string unlockedItem = PlayerIONetwork.Instance.Player.UnlockedItems.FirstOrDefault((string o) => o == name);
		return unlockedItem != null;
	}

	private void SetThingUnlocked(string name, bool value)
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		// Removes only the first matching entry and saves; without a match nothing is saved.
		for (int i = 0; i < player.UnlockedItems.Count; i++)
		{
			if (player.UnlockedItems[i] == name)
			{
				player.UnlockedItems.RemoveAt(i);
				player.SaveToDb();
				return;
			}
		}
	}

	private void OnPostToFacebook()
	{
		// Without a Facebook login the click only calls the login component on this object, and
		// nothing is posted in this branch.
		if (FB.IsLoggedIn)
		{
			this.FacebookButton.SetActive(false);
			this.PostNewLevelToFB(this._level);
		}
		else
		{
			base.gameObject.GetComponent<FacebookLoggingIn>().OnLoginClicked();
		}
	}

	private void OnClose()
	{
		base.gameObject.SetActive(false);
	}

	private void PostNewLevelToFB(int newlevel)
	{
		if (FB.IsLoggedIn)
		{
			string imagelink = FacebookStrings.AppIcon;
			FB.Feed(string.Empty, FacebookStrings.DownloadLink, FacebookStrings.AppName, "by Lanretec Labs", string.Format(FacebookStrings.LevelUpMessage, newlevel), imagelink, string.Empty, string.Empty, string.Empty, string.Empty, null, null);
			// The 500 soft currency bonus is added and saved right after Feed is called.
			PlayerIONetwork.Instance.Player.SoftCurrency += 500;
			PlayerIONetwork.Instance.Player.SaveToDb();
			GoogleAnalytics.SendSocial("Facebook", "Share", "Level Up");
		}
	}
}
