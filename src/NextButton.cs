/*
 * Swaps step panels: ClickNextStep shows NextStep and hides CurrentStep.
 */
using UnityEngine;

public class NextButton : MonoBehaviour
{
    public GameObject NextStep;

    public GameObject CurrentStep;
	
	public void ClickNextStep()
	{
		NextStep.SetActive(true);
		CurrentStep.SetActive(false);
	}
}
