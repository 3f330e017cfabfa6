/*
 * Represents one clickable entry in the level-up popup: a new mech, a mech upgrade or a weapon
 * upgrade. Each Init overload stores the mech, the weapon where there is one, and the entry type,
 * and sets the preview for mechs and for a skin that is found. OnClick routes by type to a
 * navigation helper. The helper usually asks for confirmation through a showConfirmPopup event,
 * then closes the level-up popup and dispatches the event that opens the right panel.
 */
using Assets.Scripts.Network;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewItemLevelUpPrefab : MonoBehaviour
{
	public UISprite Preview;

	public UILabel Description;

	public UIAtlas[] WeaponPreviewAtlas;

	public UIAtlas MechPreviewAtlas;

	public LevelUpItemType Type;

	private WeaponContext Weapon;

	private MechContext Mech;

	public void Init(MechContext mech, WeaponContext weapon)
	{
		this.Mech = mech;
		this.Weapon = weapon;
		this.Type = LevelUpItemType.WeaponUpgrade;
	}

	public void Init(MechContext mechContext, WeaponContext context, string skinid)
	{
		this.Mech = mechContext;
		this.Weapon = context;
		this.Type = LevelUpItemType.WeaponUpgrade;
		SkinContext skinContext = context.Skins.Find((SkinContext s) => s.Id == skinid);
		if (skinContext != null)
		{
			// The weapon's Type indexes WeaponPreviewAtlas; an unknown skin id leaves Preview as
			// it was.
			this.Preview.atlas = this.WeaponPreviewAtlas[context.Type];
			this.Preview.spriteName = skinContext.PreviewIcon;
		}
	}

	public void Init(MechContext context, LevelUpItemType type)
	{
		this.Type = type;
		this.Mech = context;
		this.Preview.atlas = this.MechPreviewAtlas;
		this.Preview.spriteName = context.Body.Icon;
	}

	private void OnClick()
	{
		// Mech must be set by an Init before a click, while Weapon stays null for mech entries.
		Debug.Log("clicked: " + this.Mech.Body.Id);
		if (this.Weapon != null)
		{
			Debug.Log("clicked weapon: " + this.Weapon.Id);
		}
		switch (this.Type)
		{
		case LevelUpItemType.WeaponUpgrade:
			this.GoToWeaponUpgrade();
			break;
		case LevelUpItemType.NewMech:
			EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs("Close this popup and go to selected item?", new ConfirmPopup.OnConfirmDelegate(this.GoToNewMech)));
			break;
		case LevelUpItemType.MechUpgrade:
			this.GoToMechUpgrade();
			break;
		}
	}

	private void GoToWeaponUpgrade()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		foreach (WeaponContext currentWeapon in player.CurrentMechContext.Weapons)
		{
			// Weapons match by gear level and type, not by identity; a match on the current mech
			// opens the weapon1Selected view after confirmation.
			if (currentWeapon.GearLevel == this.Weapon.GearLevel && currentWeapon.Type == this.Weapon.Type)
			{
				EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs("Close this popup and go to Weapon upgrade?", delegate
				{
					this.ClosePopup();
					EventDispatcher.Instance.Dispatch("weapon1Selected", null);
				}));
				return;
			}
		}
		List<string> list = new List<string>();
		foreach (MechContext mech in player.Mechs)
		{
			if (mech.Body.Corporation != MechCorporation.Cult)
			{
				foreach (WeaponContext mechWeapon in mech.Weapons)
				{
					if (mechWeapon.GearLevel == this.Weapon.GearLevel && mechWeapon.Type == this.Weapon.Type)
					{
						// A mech carrying two matching weapons is listed twice.
						list.Add(mech.Body.Name);
					}
				}
			}
		}
		if (list.Count > 0)
		{
			Debug.Log("show popup");
			// With two mechs A and B the text reads "...installed on mechs called: A, B. Close
			// this popup and go to My mechs?"; with no matching mechs no popup appears.
			string text = "This weapon is not installed on your current mech. It is installed on mech" + ((list.Count > 1) ? "s" : string.Empty) + " called: ";
			for (int i = 0; i < list.Count; i++)
			{
				text += list[i];
				if (i < list.Count - 1)
				{
					text += ", ";
				}
			}
			text += ". Close this popup and go to My mechs?";
			EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(text, delegate
			{
				this.ClosePopup();
				EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("MyMechsPanel"));
			}));
		}
	}

	private void GoToNewMech()
	{
		// The popup closes first, then the store selects this mech and the store panel opens.
		this.ClosePopup();
		EventDispatcher.Instance.Dispatch("selectMechInStore", new MechContextEventArgs(this.Mech));
		EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("StorePanel"));
	}

	private void GoToMechUpgrade()
	{
		SyncPlayer player = PlayerIONetwork.Instance.Player;
		// Compares body ids: a match opens the armor view, and any other mech sends the player to
		// My Mechs.
		if (player.CurrentMechContext.Body.Id == this.Mech.Body.Id)
		{
			EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs("Close this popup and go to mech upgrade?", delegate
			{
				this.ClosePopup();
				EventDispatcher.Instance.Dispatch("armorSelected", null);
			}));
		}
		else
		{
			string text = "This upgrade is for " + this.Mech.Body.Name + ". Close this popup and go to My Mechs?";
			EventDispatcher.Instance.Dispatch("showConfirmPopup", new ConfirmPopupEventArgs(text, delegate
			{
				this.ClosePopup();
				EventDispatcher.Instance.Dispatch("switchPanel", new SwitchPanelEventArgs("MyMechsPanel"));
			}));
		}
	}

	private void ClosePopup()
	{
		EventDispatcher.Instance.Dispatch("hideHangarPopup", new PopupEventArgs(HangarPopups.LevelUpPopup));
	}
}
