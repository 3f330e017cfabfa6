/*
 * Drives the training menu. Open shows one button for each training (power-up, cannon, rocket
 * launcher) that the player's TutorialTrain flags don't mark complete, or goes straight to free
 * training when all three are done. Each training button saves its fight tutorial step in
 * PlayerPrefs, sets the network's IsTrain flag and loads BattleField. There the tutorial
 * controller accepts FightStep6, 12 and 13 as starting steps.
 */
using UnityEngine;

public class TrainHandler : MonoBehaviour
{
    public const string PowerUpTrainCompleted = "powerUpTrainCompleted";
    public const string CanonTrainCompleted = "canonTrainCompleted";
    public const string RocketLauncherTrainCompleted = "rocketLauncherTrainCompleted";
    public const string TutorialCompleted = "tutorialCompleted";
    public GameObject Train;
    public UIGrid Grid;
    public GameObject PowerUpTrain;
    public GameObject CanonTrain;
    public GameObject RocketLauncherTrain;

    public void OnEnable()
    {
        
    }

    public void Open()
    {
        var states = PlayerIONetwork.Instance.Player.TutorialTrain;
        // A missing key counts as not completed, so a new player sees every training option.
        var powerUpTrain = states.ContainsKey(PowerUpTrainCompleted) ? states[PowerUpTrainCompleted] : false;
        PowerUpTrain.SetActive(!powerUpTrain);
        var canonTrain = states.ContainsKey(CanonTrainCompleted) ? states[CanonTrainCompleted] : false;
        CanonTrain.SetActive(!canonTrain);
        var rocketLauncherTrain = states.ContainsKey(RocketLauncherTrainCompleted) ? states[RocketLauncherTrainCompleted] : false;
        RocketLauncherTrain.SetActive(!rocketLauncherTrain);
        // With all three done there is nothing left to choose, so the menu is skipped for free
        // training.
        if (powerUpTrain && canonTrain && rocketLauncherTrain)
        {
            OnFreeTrain();
            return;
        }
       
        // Repositioned after the children are toggled so the grid closes the gaps left by hidden
        // options.
        Grid.Reposition();
        Train.SetActive(true);
    }

    public void Close()
    {
        Train.SetActive(false);
    }

    public void OnFreeTrain()
    {
        var network = PlayerIONetwork.Instance;
        // Set before the scene load, so it is already true when the battle scene starts.
        network.IsTrain = true;
        AssetBundleManager.LoadScenes("BattleField");
    }

    public void OnPowerUpTrain()
    {
        // Saved before loading so that Tutorial.Start in BattleField reads this step and begins
        // the power-up training.
        PlayerPrefs.SetInt("TutorialStep", (int) TutorialSteps.FightStep6);
        OnFreeTrain();
    }

    public void OnCanonTrain()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)TutorialSteps.FightStep12);
        OnFreeTrain();
    }

    public void OnRocketLauncherTrain()
    {
        PlayerPrefs.SetInt("TutorialStep", (int)TutorialSteps.FightStep13);
        OnFreeTrain();
    }
}
