namespace SoundEvents
{
    /// <summary>
    /// Sound groups whose volume is set together.
    /// </summary>
    public enum Group
    {
        SFX,
        MUSIC,
    }
}
