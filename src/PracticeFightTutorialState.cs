using UnityEngine;

/// <summary>
/// Entry step of a practice fight: in the Hangar it starts the training fight, whose BattleField
/// reads this step to fit the tutorial mech; in BattleField it moves straight on.
/// </summary>
public abstract class PracticeFightTutorialState : BaseTutorialState
{
    protected bool InBattle { get; private set; }

    public override void OnEnter()
    {
        InBattle = Application.loadedLevelName == "BattleField";
        if (!InBattle)
        {
            // The step is saved before OnEnter, so the BattleField scene reads it when it loads.
            PlayerIONetwork.Instance.IsTrain = true;
            AssetBundleManager.LoadScenes("BattleField");
        }
    }

    public override void Update()
    {
        // Keeps dispatching every frame until the state changes; the step change stops it.
        if (InBattle)
        {
            EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
        }
    }
}
