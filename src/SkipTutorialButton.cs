/*
 * Click handler that raises "tutorialSkip", which the tutorial controller handles by ending the
 * tutorial.
 */
using UnityEngine;

public class SkipTutorialButton : MonoBehaviour
{

    void OnClick()
    {     
        EventDispatcher.Instance.Dispatch("tutorialSkip", null);
    }
}
