/*
 * Event payload that names a sound to stop by its integer enum value.
 */
using UnityEngine;
public class StopSoundEventArgs : System.EventArgs {
    public int SoundEnum;

    public StopSoundEventArgs(int soundEnum)
    {
        SoundEnum = soundEnum;
    }

}
