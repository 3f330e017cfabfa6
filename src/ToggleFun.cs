using UnityEngine;

/// <summary>
/// Creation Date:   29-09-2013 10:18:51
/// Description:     Mostrar mouse para ingresar el email
/// </summary>
public class ToggleFun : MonoBehaviour
{
	public GameObject Fun;

	/// <summary>
	/// Each click flips the target between shown and hidden.
	/// </summary>
	public void OnClick ()
	{
		Fun.SetActive (!Fun.activeSelf);
	}
}
