namespace SoundEvents
{
    /// <summary>
    /// Plays the clip of an AudioIDs value on the audio item audioSourceItemID (UNDEFINED: a new
    /// one-shot item).
    /// </summary>
    public class Play : SoundEvent
    {
        public enum PlayType
        {
            ONCE,
            LOOP,
        }

        public Play(AudioIDs audioId, int audioSourceItemID = -1, float volume = 1.0f, PlayType playType = PlayType.ONCE, Group soundGroup = Group.SFX)
        {
            this.audioId = audioId;
            this.audioSourceItemID = audioSourceItemID;
            this.volume = volume;
            this.playType = playType;
            this.soundGroup = soundGroup;
        }

        public AudioIDs audioId { get; private set; }
        public int audioSourceItemID { get; private set; }
        public float volume { get; private set; }
        public PlayType playType { get; private set; }
        public Group soundGroup { get; private set; }
    }
}
