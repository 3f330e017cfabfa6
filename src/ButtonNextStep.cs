/*
 * Click handler that asks the tutorial controller to move to its next step.
 */
using UnityEngine;

public class ButtonNextStep : MonoBehaviour
{  
    void OnClick()
    {     
        EventDispatcher.Instance.Dispatch("tutorialNextStep", null);
    }
}
