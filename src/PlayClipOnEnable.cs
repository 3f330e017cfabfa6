using UnityEngine;

public class PlayClipOnEnable : MonoBehaviour {
	
	/// <summary>
	/// On hierarchy panel show.
	/// </summary>
	void OnEnable ()
	{
		// Requires an AudioSource on this object. Play restarts the clip from the beginning on
		// every enable.
		audio.Play();
	}

	/// <summary>
	/// On hierarchy panel hide.
	/// </summary>
	void OnDisable ()
	{
		audio.Stop();
	}
}
