using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:17:59
/// Description:     Mostrar/Esconder el pop de logueo
/// </summary>
public class ActiveObject : MonoBehaviour
{
    public GameObject ActivePopup;
    
	/// <summary>
	/// Each click flips the popup between shown and hidden.
	/// </summary>
	private void OnClick ()
	{
        ActivePopup.SetActive(!ActivePopup.active);
	}
}
