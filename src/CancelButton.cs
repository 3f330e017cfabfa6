using UnityEngine;

/// <summary>
/// Creation Date:   27-09-2013 14:54:12
/// Description:     Saltear el tutorial
/// </summary>
public class CancelButton : MonoBehaviour
{
    public GameObject ActiveSetStep;
    public GameObject CurrentStep;

    /// <summary>
    /// Swaps visibility: the step set is shown and the current step is hidden.
    /// </summary>
    public void CancelStep()
    {
        ActiveSetStep.SetActive(true);
        CurrentStep.SetActive(false);
    }
}
