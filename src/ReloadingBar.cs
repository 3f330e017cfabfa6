/*
 * Drives the reload indicators for each side of the battle HUD. Awake works out the weapon type in
 * the left and right slot and lets tutorial steps override it. It then shows only the matching
 * widget for each side: a machine-gun bar, a cannon group or a rocket launcher group. Dispatcher
 * events set target values or visible ammo sprites per side, and Update pushes the targets into
 * every bar each frame. The handlers subscribed in Awake are removed in OnDestroy, so the two
 * lists must stay in step.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ReloadingBar : MonoBehaviour
{
	public UISliderNG LeftProgressBar;
	public UISliderNG RightProgressBar;
 
    public UISliderNG LeftProgressBarBlocked;
    public UISliderNG RightProgressBarBlocked;
	 
	public GameObject LeftRocketLauncher;

	public GameObject RightRocketLauncher;
	 
	public List<UISprite> LeftSpriteRocketLauncher;

	public List<UISprite> RightSpriteRocketLauncher;
	 
	public List<UISliderNG> LeftSliderRocketLauncher;
	public List<UISliderNG> RightSliderRocketLauncher;
 
	 
	public GameObject LeftCannon;
	 
	public GameObject RightCannon;
 
	 
	public List<UISprite> LeftSpriteCannon;
 
	public List<UISprite> RightSpriteCannon;
 
	public List<UISliderNG> RightSliderCannon;
	public List<UISliderNG> LeftSliderCannon;
	 
    /// <summary>
    /// Shared by all weapon widgets on a side. The machine-gun bars use it directly as a slider
    /// value. The rocket and cannon slider lists measure it against their full reload time.
    /// </summary>
    public float TargetLeftPercent;
    public float TargetRightPercent;

	// Use this for initialization
	private void Awake ()
	{
		MechContext currentMech = PlayerIONetwork.Instance.Player.CurrentMechContext;

		// The weapon index fields select entries of the mech's weapon list, and the stored type is
		// cast to WeaponType.
		WeaponType left  = (WeaponType) currentMech.Weapons[(int)currentMech.LeftWeaponIndex].Type;
		WeaponType right = (WeaponType) currentMech.Weapons[(int)currentMech.RightWeaponIndex].Type;
	 
		// Without a saved step the default 1 is read. The listed fight steps force both sides to
		// one weapon type, whatever the mech carries.
		TutorialSteps step = (TutorialSteps)PlayerPrefs.GetInt("TutorialStep", 1);
		if (step == TutorialSteps.FightStep1 || step == TutorialSteps.FightStep6)
		{
			left  = WeaponType.MachineGun;
			right = WeaponType.MachineGun;
		}

		if (step == TutorialSteps.FightStep12)
		{
			left  = WeaponType.Cannon;
			right = WeaponType.Cannon;
		}

		if (step == TutorialSteps.FightStep13)
		{
			left  = WeaponType.RocketLauncher;
			right = WeaponType.RocketLauncher;
		}

		// Each side has a single type, so at most one of cannon, machine-gun bar and rocket
		// launcher is active. The blocked bars start hidden until OnChangeForeground toggles them.
		LeftCannon.SetActive(left == WeaponType.Cannon);
		LeftProgressBar.gameObject.SetActive(left == WeaponType.MachineGun);
		LeftProgressBarBlocked.gameObject.SetActive(false);

		LeftRocketLauncher.gameObject.SetActive(left == WeaponType.RocketLauncher);

		RightCannon.SetActive(right == WeaponType.Cannon);
		RightProgressBar.gameObject.SetActive(right == WeaponType.MachineGun);
		RightProgressBarBlocked.gameObject.SetActive(false);

		RightRocketLauncher.gameObject.SetActive(right == WeaponType.RocketLauncher);

        EventDispatcher.Instance.AddEventHandler("reloadingBarChanged", this.OnBarChanged);
		EventDispatcher.Instance.AddEventHandler("reloadingBarChangedRocketLauncher", this.OnBarChangedRocketLauncher);
		EventDispatcher.Instance.AddEventHandler("reloadingBarChangedCannon", this.OnBarChangedCannon);
 
        EventDispatcher.Instance.AddEventHandler("reloadingBarChangeForeground", this.OnChangeForeground);

    }

    private void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("reloadingBarChanged", this.OnBarChanged);
		EventDispatcher.Instance.RemoveEventHandler("reloadingBarChangedRocketLauncher", this.OnBarChangedRocketLauncher);
		EventDispatcher.Instance.RemoveEventHandler("reloadingBarChangedCannon", this.OnBarChangedCannon);
		EventDispatcher.Instance.RemoveEventHandler("reloadingBarChangeForeground", this.OnChangeForeground);
    }
	
    private void OnBarChanged(EventArgs eventArgs)
    {
        ReloadingBarChangedEventArgs arg = eventArgs as ReloadingBarChangedEventArgs;

        // Only the named slot's target changes; a slot that is neither left nor right is ignored.
        if (arg.GetSlot() == WeaponSlot.Left)
        {
            TargetLeftPercent = arg.GetValue();
        }

        if (arg.GetSlot() == WeaponSlot.Right)
        {
            TargetRightPercent = arg.GetValue();
        }
    }
	private void OnBarChangedRocketLauncher(EventArgs eventArgs)
	{
		ReloadingBarChangedEventArgs arg = eventArgs as ReloadingBarChangedEventArgs;
		
		// For this event the value is a rocket count, not a percent. It must lie between 0 and the
		// sprite list's count, because the first loop indexes the list up to it.
		int rockets = (int)arg.GetValue();

		if (arg.GetSlot() == WeaponSlot.Left)
		{
			// The side's target goes back to zero, so its reload sliders restart empty after every
			// count change.
			TargetLeftPercent = 0;

			// The shared index splits the list: with 2 rockets and 4 sprites, sprites 0 and 1 are
			// shown and sprites 2 and 3 are hidden.
			int i = 0;
			for (; i < rockets; i++)
			{
				LeftSpriteRocketLauncher[i].gameObject.SetActive(true);
			}
			for (; i < LeftSpriteRocketLauncher.Count; i++)
			{
				LeftSpriteRocketLauncher[i].gameObject.SetActive(false);
			}
				               
		}
		
		if (arg.GetSlot() == WeaponSlot.Right)
		{
			TargetRightPercent = 0;

			int i = 0;
			for (; i < rockets; i++)
			{
				RightSpriteRocketLauncher[i].gameObject.SetActive(true);
			}
			for (; i < RightSpriteRocketLauncher.Count; i++)
			{
				RightSpriteRocketLauncher[i].gameObject.SetActive(false);
    	    }
		}
	}
	private void OnBarChangedCannon(EventArgs eventArgs)
	{
		ReloadingBarChangedEventArgs arg = eventArgs as ReloadingBarChangedEventArgs;
		
		// Same scheme as the rocket handler. The value counts the cannon sprites to show and must
		// not exceed the sprite list's count.
		int rockets = (int)arg.GetValue();
		
		if (arg.GetSlot() == WeaponSlot.Left)
		{
			TargetLeftPercent = 0;
			
			int i = 0;
			for (; i < rockets; i++)
			{
				LeftSpriteCannon[i].gameObject.SetActive(true);
			}
			for (; i < LeftSpriteCannon.Count; i++)
			{
				LeftSpriteCannon[i].gameObject.SetActive(false);
			}
			
		}
		
		if (arg.GetSlot() == WeaponSlot.Right)
		{
			TargetRightPercent = 0;
			
			int i = 0;
			for (; i < rockets; i++)
			{
				RightSpriteCannon[i].gameObject.SetActive(true);
			}
			for (; i < RightSpriteCannon.Count; i++)
			{
				RightSpriteCannon[i].gameObject.SetActive(false);
			}
		}
	}
	// Update is called once per frame
    private void Update()
    {
        // Every frame each bar gets the current targets, including widgets that are inactive. Null
        // bars are skipped inside the helper.
        HealthToProgressBarValueSmooth(TargetLeftPercent, LeftProgressBar);
        HealthToProgressBarValueSmooth(TargetRightPercent, RightProgressBar);

        HealthToProgressBarValueSmooth(TargetLeftPercent, LeftProgressBarBlocked);
        HealthToProgressBarValueSmooth(TargetRightPercent, RightProgressBarBlocked);

        // Rocket slider lists use a fixed five-second reload; cannon lists use the value from
        // CannonReloadingState.
        PatronProgressBarValue(TargetLeftPercent, LeftSliderRocketLauncher, 5f);
        PatronProgressBarValue(TargetRightPercent, RightSliderRocketLauncher, 5f);

        PatronProgressBarValue(TargetLeftPercent, LeftSliderCannon, CannonReloadingState.TimeToReload);
        PatronProgressBarValue(TargetRightPercent, RightSliderCannon, CannonReloadingState.TimeToReload);
    }

    private void HealthToProgressBarValueSmooth(float targetPercent, UISliderNG progressBar)
    {
        // Unassigned bars are tolerated. The value is written at once, with no smoothing.
        if (progressBar == null)
        {
            return;
        }
        progressBar.sliderValue = targetPercent;
    }
	private void PatronProgressBarValue(float targetPercent, List<UISliderNG> progressBar, float timeToReload)
	{
		// Every slider in the list is reactivated on each call.
		for (int i = 0; i < progressBar.Count;i++ )
		{
			progressBar[i].gameObject.SetActive(true);
		}

		// Each slider covers an equal share of the reload time. With an empty list the share is
		// infinite, the floor below is 0 and nothing is set.
		float frameLength = timeToReload/progressBar.Count;

		// Counts the fully filled sliders. For example, reload 5 with four sliders and target 3.0
		// gives a frame length of 1.25 and two full sliders.
		int isoIntPart = (int)System.Math.Floor(targetPercent / frameLength);
		
		int i1;
		for (i1 = 0; i1 < isoIntPart;i1++ ) 
		{
			progressBar[i1].sliderValue = 1;
        }

		// The next slider gets its fraction of one share, (3.0 % 1.25) / 1.25 = 0.4 in the
		// example, and the rest are emptied. When the target equals the full reload time every
		// slider is full and this is skipped. The target must not exceed that time, or the loop
		// above indexes past the list.
		if (i1 < progressBar.Count)
		{
			progressBar[i1].sliderValue = (targetPercent % frameLength) / frameLength;
			i1++;
			for(; i1 < progressBar.Count; i1++)
			{
				progressBar[i1].sliderValue = 0;
			}
		}
	}
	
	private void OnChangeForeground(EventArgs eventArgs)
    {
		BattleLockDownEventArgs args = eventArgs as BattleLockDownEventArgs;

		// The blocked bar flips its active state and the normal bar takes the opposite state, so
		// exactly one of the two is visible afterwards. The right side is matched by slot value 1.
		if (args.Slot == (int)WeaponSlot.Left)
		{
			LeftProgressBarBlocked.gameObject.SetActive(!LeftProgressBarBlocked.gameObject.activeSelf);
			LeftProgressBar.gameObject.SetActive(!LeftProgressBarBlocked.gameObject.activeSelf);
		}

		if (args.Slot == 1)
		{
			RightProgressBarBlocked.gameObject.SetActive(!RightProgressBarBlocked.gameObject.activeSelf);
			RightProgressBar.gameObject.SetActive(!RightProgressBarBlocked.gameObject.activeSelf);
		}
    }
}
