// Stand-in for UnityEngine (the Unity engine): AudioSource and AudioClip; they keep what plays, no sound is made.
namespace UnityEngine
{
    /// <summary>A sound asset; only its name is kept.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps clip, volume and loop; Play marks it playing until Stop (time does not end a clip here).
    /// </summary>
    public class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_clip;

        [SerializeField]
        private float m_volume = 1f;

        [SerializeField]
        private bool m_loop;

        private bool m_isPlaying;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_loop; } set { m_loop = value; } }
        public bool isPlaying { get { return m_isPlaying; } }

        public void Play()
        {
            m_isPlaying = m_clip != null;
        }

        public void Stop()
        {
            m_isPlaying = false;
        }
    }
}
