/*
 * Shows a boosts-tutorial panel for one configured step, and only while the saved
 * "TutorialBoostsStep" equals that step and the main tutorial's saved step is NoTutorial. SetStep
 * hides the panel and saves the next step, so the component configured for that step shows its
 * panel when it is next enabled. OnClickPopup ends the boosts tutorial outright.
 */
using UnityEngine;
using Assets.Scripts.Network;

public class BoostsTutorial : MonoBehaviour
{
    bool _active;
    TutorialSteps _step;

    public GameObject PanelStep;
    public TutorialSteps tutorialStep;
   
    void OnEnable ()
    {
        _step = GetTutorialBoostsStep();
        TutorialSteps step = GetTutorialStep();

        // Example: saved boosts step equals tutorialStep, it is not NoTutorial, and the main
        // tutorial is finished, so the panel shows; any mismatch hides it and clears _active.
        if(_step == tutorialStep && _step!= TutorialSteps.NoTutorial && step == TutorialSteps.NoTutorial)
        {
            _active = true;
            PanelStep.SetActive(true); 
        }
        else
        {
            _active = false;
            PanelStep.SetActive(false);                
        }                    
    }

    public void SetStep()
    { 
      if(_active)
        {
            // tutorialStep + 1 is the next enum value, so the order of TutorialSteps defines the
            // boosts sequence; nothing is saved unless this panel is the one showing.
            SetTutorialState(false, tutorialStep + 1);
        }
    }

    public void OnClickPopup()
    {
        SetTutorialState(false, TutorialSteps.NoTutorial);   
    }

    void SetTutorialState(bool state, TutorialSteps step)
    {
        PlayerPrefs.SetInt("TutorialBoostsStep", (int)step);
        PanelStep.SetActive(state);
        _active = state;
    }

    TutorialSteps GetTutorialStep()
    {
        int playerStep = PlayerPrefs.GetInt("TutorialStep", (int)TutorialSteps.Step1);
        TutorialSteps step =  (TutorialSteps)playerStep;
        return step;
    }

    TutorialSteps GetTutorialBoostsStep()
    {
        // With nothing saved the default is this component's own step, so the comparison in
        // OnEnable succeeds for it.
        int playerSteponeX = PlayerPrefs.GetInt("TutorialBoostsStep", (int)tutorialStep);
        TutorialSteps step = (TutorialSteps)(playerSteponeX);       
        return step;
    }   
}
