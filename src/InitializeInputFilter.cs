/*
 * Calls InputFilter.Initialize once when the component first starts.
 */
using UnityEngine;

public class InitializeInputFilter : MonoBehaviour
{
    private void Start()
    {
        InputFilter.Initialize();
    }
}
