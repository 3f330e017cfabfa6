/*
 * Plays one configured clip on demand, through the given AudioSource or, if none was set, the
 * attached audio component picked up in Awake.
 */
using UnityEngine;
public class PlaySound : MonoBehaviour {
    public AudioClip Sound;
    public AudioSource Source;

    void Awake() {
        if (!Source)
        {
            if(audio)
            Source = audio;
        }        
    }

	public void Play () {
        Source.clip = Sound;
        Source.Play();
	}
}
