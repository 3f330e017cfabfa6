/*
 * Hides the popup's GameObject when OnClose is invoked.
 */
using UnityEngine;
public class LeaveConfirmPopup : MonoBehaviour
{
    private void OnClose()
    {
        transform.gameObject.SetActive(false);
    }
}
