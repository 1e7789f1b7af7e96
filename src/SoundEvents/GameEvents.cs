/*
 * Defines the sound event types sent through EventManager; each one carries the audio source item
 * id or sound group it targets and the values to apply. Properties have private setters, so an
 * event cannot change after it is built.
 */
using UnityEngine;

namespace SoundEvents
{
    /// <summary>
    /// Because Raise matches the exact type, a handler must subscribe to Stop, Fade and the others
    /// one by one; registering for SoundEvent receives none of them.
    /// </summary>
    public class SoundEvent : GameEvent {
        /// <summary>
        /// Shared -1 value for an id that is not set.
        /// </summary>
        public static int UNDEFINED = -1;
    }

	public class Stop : SoundEvent
	{
		public Stop(int audioSourceItemId)
		{
			this.audioSourceItemId = audioSourceItemId;
		}
		
		public int audioSourceItemId { get; private set; }
	}

	public class UpdateVolume : SoundEvent
	{
		public UpdateVolume(int audioSourceItemID, float volume)
		{
			this.volume = volume;
			this.audioSourceItemID = audioSourceItemID;
		}
		
		public int audioSourceItemID { get; private set; }
		public float volume { get; private set; }
	}

	public class UpdateGroupVolume : SoundEvent
	{
		public UpdateGroupVolume(Group soundGroup, float volume)
		{
			this.volume = volume;
			this.soundGroup = soundGroup;
		}
		
		public Group soundGroup { get; private set; }
		public float volume { get; private set; }
	}

    public class Fade : SoundEvent
	{
		public Fade(int audioSourceItemID, float endVolume, float duration)
		{
			this.endVolume = endVolume;
			this.audioSourceItemID = audioSourceItemID;
            this.duration = duration;
		}
		
		public int audioSourceItemID { get; private set; }
		public float endVolume { get; private set; }
        public float duration { get; private set; }
	}

	public class ChangePauseState : SoundEvent
	{
		public ChangePauseState(int audioSourceItemID, bool isPaused)
		{
			this.isPaused = isPaused;
			this.audioSourceItemID = audioSourceItemID;
		}
		public int audioSourceItemID { get; private set; }
		public bool isPaused { get; private set; }
	}
}
