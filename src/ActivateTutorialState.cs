/*
 * Tutorial step that does nothing on enter, exit or per frame; advancing from it leads to
 * FightStep2.
 */
using UnityEngine;

public class ActivateTutorialState : TutorialState
{
    public void OnEnter()
    {
    }

    public TutorialSteps NextStep()
    {
        return TutorialSteps.FightStep2;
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
