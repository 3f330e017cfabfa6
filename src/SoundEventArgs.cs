/*
 * Event payload that names a sound by its integer enum value, with an optional AudioSource that
 * defaults to null.
 */
using UnityEngine;
public class SoundEventArgs : System.EventArgs {
    public int SoundEnum;
    public AudioSource Source;

    public SoundEventArgs(int soundEnum) : this(soundEnum, null)
    {
    }

    public SoundEventArgs(int soundEnum, AudioSource source)
    {
        SoundEnum = soundEnum;
        Source = source;
    }	
}
