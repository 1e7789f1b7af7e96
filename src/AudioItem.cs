using UnityEngine;

/// <summary>
/// One clip of an AudioBank id with the volume it plays at.
/// </summary>
public class AudioItem
{
    public AudioClip clip;
    public float volume;
}
