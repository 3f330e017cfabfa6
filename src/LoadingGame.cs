/*
 * Swaps the loading panel for the pre-fight setup when the game starts or the activation slider is
 * enabled. Outside training, "gameStarted" also fixes vertical sensitivity at 40, turns the
 * accelerometer off, shows BeforeFightPanel and dispatches "changeShootingRangeState" with fresh
 * MovementStateChangeEventArgs so movement listeners reconfigure. In training, it only turns the
 * accelerometer on and leaves BeforeFightPanel hidden.
 */
using UnityEngine;

public class LoadingGame : MonoBehaviour
{
    
    public GameObject LoadingPanel;
    public GameObject BeforeFightPanel;

    void Awake()
    {
        EventDispatcher.Instance.AddEventHandler("gameStarted", OnGameStarted);
        EventDispatcher.Instance.AddEventHandler("enableActivateSlider", OnEnableActivateSlider);
    }

    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventHandler("gameStarted", OnGameStarted);
        EventDispatcher.Instance.RemoveEventHandler("enableActivateSlider", OnEnableActivateSlider);
    }

    private void OnGameStarted(System.EventArgs args)
    {
        LoadingPanel.SetActive(false);

        PlayerIONetwork network = PlayerIONetwork.Instance;
        if (!network.IsTrain)
        {

            InputFilter.VerticalSensitivity = 40f;
            InputFilter.ActiveAccelerometer = false;
            BeforeFightPanel.SetActive(true);
            EventDispatcher.Instance.Dispatch("changeShootingRangeState", new MovementStateChangeEventArgs());
        }
        else
        {
           
            InputFilter.ActiveAccelerometer = true;

        }

    }

    private void OnEnableActivateSlider(System.EventArgs obj)
    {
        LoadingPanel.SetActive(false);
        InputFilter.VerticalSensitivity = 40f;
        InputFilter.ActiveAccelerometer = false;
        BeforeFightPanel.SetActive(true);
    }
}
