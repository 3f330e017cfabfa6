using UnityEngine;

/// <summary>
/// Starts the power-up practice fight (machine guns) from the Hangar; in BattleField it moves on to
/// FightStep7.
/// </summary>
public class FightStep6TutorialState : TutorialState
{
    bool _inBattle;

    public void OnEnter()
    {
        _inBattle = Application.loadedLevelName == "BattleField";
        if (!_inBattle)
        {
            // The step is saved before OnEnter, so the BattleField scene reads it when it loads.
            PlayerIONetwork.Instance.IsTrain = true;
            AssetBundleManager.LoadScenes("BattleField");
        }
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep7;
    }

    public void OnExit()
    {
    }

    public void Init()
    {
    }

    public void Update()
    {
        // Keeps dispatching every frame until the state changes; the step change stops it.
        if (_inBattle)
        {
            EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
        }
    }
}
