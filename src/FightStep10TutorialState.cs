/// <summary>
/// Tutorial step that, on entry, reports the "Tutorial 3" view to Google Analytics and winds the
/// fight down. It stops all weapons, sends a shooting-range state change with NewState left at its
/// default, zeroes the reloading bars of both weapon slots and hides restore buttons 0 and 1.
/// Advancing leads to FightStep11; exit and per-frame work are empty.
/// </summary>
public class FightStep10TutorialState : TutorialState
{
    public void OnEnter()
    {
        GoogleAnalytics.SendView("Tutorial 3");
        EventDispatcher.Instance.Dispatch("stopAllWeapons", null);
   
        EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs(WeaponSlot.Left, 0));
        EventDispatcher.Instance.Dispatch("reloadingBarChanged", new ReloadingBarChangedEventArgs(WeaponSlot.Right, 0));

        EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(0));
        EventDispatcher.Instance.Dispatch("hideRestoreButton", new RestoreButtonEventArgs(1));
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep11;
    }

    public void OnExit()
    {
       
    }

    public void Init()
    {
    }

    public void Update()
    {
        
    }
}
