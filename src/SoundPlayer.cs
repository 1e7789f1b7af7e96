using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the AudioBank's clips for the sound events. It sits in the Init scene and survives scene
/// loads. Each audio item id has its own AudioSource, which Stop silences; a Play without an item
/// id (UNDEFINED) plays once on a source of its own. An id with no clip in the bank plays nothing.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioBank m_audioBank;

    private Dictionary<int, AudioSource> m_audioSources = new Dictionary<int, AudioSource>();
    private List<AudioSource> m_oneShotSources = new List<AudioSource>();

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void OnEnable()
    {
        EventManager.Instance.RemoveListener<SoundEvents.Play>(onPlay);
        EventManager.Instance.AddListener<SoundEvents.Play>(onPlay);

        EventManager.Instance.RemoveListener<SoundEvents.Stop>(onStop);
        EventManager.Instance.AddListener<SoundEvents.Stop>(onStop);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<SoundEvents.Play>(onPlay);
        EventManager.Instance.RemoveListener<SoundEvents.Stop>(onStop);
    }

    /// <summary>
    /// Plays one of the id's clips, picked at random, at the event's volume times the clip's.
    /// </summary>
    private void onPlay(SoundEvents.Play e)
    {
        List<AudioItem> items = m_audioBank[e.audioId];
        if (items == null)
        {
            return;
        }
        AudioItem item = items[Random.Range(0, items.Count)];

        AudioSource source = getAudioSource(e.audioSourceItemID);
        source.clip = item.clip;
        source.volume = e.volume * item.volume;
        source.loop = e.playType == SoundEvents.Play.PlayType.LOOP;
        source.Play();
    }

    private void onStop(SoundEvents.Stop e)
    {
        AudioSource source;
        if (m_audioSources.TryGetValue(e.audioSourceItemId, out source))
        {
            source.Stop();
        }
    }

    /// <summary>
    /// The item's source, added on its first use. A one-shot takes a one-shot source whose sound
    /// has ended, or a new one.
    /// </summary>
    private AudioSource getAudioSource(int audioSourceItemID)
    {
        AudioSource source;
        if (audioSourceItemID == SoundEvents.SoundEvent.UNDEFINED)
        {
            source = m_oneShotSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                m_oneShotSources.Add(source);
            }
        }
        else if (!m_audioSources.TryGetValue(audioSourceItemID, out source))
        {
            source = gameObject.AddComponent<AudioSource>();
            m_audioSources[audioSourceItemID] = source;
        }
        return source;
    }
}
