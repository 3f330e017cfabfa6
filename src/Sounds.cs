namespace ConstantsNS
{
    /// <summary>
    /// Sounds by name, as ints for SoundEventArgs.
    /// </summary>
    public static class Sounds
    {
        // Played when the daily reward is collected.
        public const int ClickSound = (int)HangarSound.Income;
    }
}
