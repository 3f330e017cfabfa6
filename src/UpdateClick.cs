/*
 * One behaviour opens the saved DownloadUrl and quits; the other quits while Escape is held.
 */
using UnityEngine;

public class GoToGooglePlay : MonoBehaviour
{
    void OnUpdateClick()
    {
        Application.OpenURL(PlayerPrefs.GetString("DownloadUrl"));
        Application.Quit();
    }
}

public class UpdateExit : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
