/*
 * Event payload carrying a tutorial step; Tutorial reads it for "tutorialSetStep" requests and
 * sends it with "tutorialStep" announcements.
 */
using System;

public class TutorialStepEventArgs : EventArgs
{
    public TutorialSteps Step;

    public TutorialStepEventArgs(TutorialSteps step)
    {
        Step = step;
    }
}
