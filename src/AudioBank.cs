/*
 * Asset that maps each AudioIDs value to the clips set for it in the inspector, each with its
 * volume. The indexer builds the lookup on first access. It returns the list for an ID, or null
 * when the ID is absent or has no clips.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioBank", menuName = "Audio Bank", order = 4)]
public class AudioBank : ScriptableObject {
	[System.Serializable]
	public class AudioLink
	{
		public AudioIDs ID;
		public AudioClip Clip;
		public float volume;
	}

	public AudioLink[] Audios;
	/// <summary>
	/// Built only once from Audios, so changes to Audios after the first lookup are not seen.
	/// </summary>
	private Dictionary<AudioIDs, List<AudioItem>> audiosDictionary;

	public List<AudioItem> this [AudioIDs audioID]
	{
		get
		{
            FillDictionary ();
            if (audiosDictionary.ContainsKey(audioID))
            {
                // An ID whose entries all lack a clip has an empty list, which is reported as null
                // here.
                return ((audiosDictionary[audioID].Count > 0) ? audiosDictionary[audioID] : null);

            }
            else
            {
                return null;
            }
        }
	}

	private void FillDictionary()
	{
		//fill dictionary first time
		if (audiosDictionary == null)
		{
			audiosDictionary = new Dictionary<AudioIDs, List<AudioItem>>();
			if (Audios != null)
			{
				for (int i = 0; i < Audios.Length; i++)
				{
					// Entries sharing an ID collect into one list in array order; for example,
					// three entries with one ID, one of them without a clip, give a list of two
					// items.
					if(audiosDictionary.ContainsKey(Audios[i].ID))
					{	
						if(Audios[i].Clip != null) 
						{
							audiosDictionary[Audios[i].ID].Add(new AudioItem()
							{
								clip = Audios[i].Clip,
								volume = Audios[i].volume
							});
						}
					}
					else
					{
						audiosDictionary[Audios[i].ID] = new List<AudioItem>();
						if(Audios[i].Clip != null) 
						{
							audiosDictionary[Audios[i].ID].Add(new AudioItem()
							{
								clip = Audios[i].Clip,
								volume = Audios[i].volume
							});
						}
					}
				}
			}
		}
	}
}
