/*
 * Plays named sound clips by looking each name up in the store list and handing the clip to an
 * AudioSource's PlayOneShot. The first AudioStore to run Start becomes the shared static instance,
 * and the static Play goes through it, so Play needs that Start to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioStore : MonoBehaviour
{
    /// <summary>
    /// Set only when still null, so a second AudioStore leaves the first one in place.
    /// </summary>
    public static AudioStore use = null;
    public static bool mute;
    public List<AudioPack> store = new List<AudioPack>();
    // Use this for initialization
	void Start ()
    {
        if (use == null)
        {
            use = this;
        }
	}

    public static void Play(string name)
    {
        use.playSound(name);
    }

    public void playSound(string name)
    {
        // Only this overload checks mute; the other overloads play even when mute is true.
        if (!mute) GetComponent<AudioSource>().PlayOneShot(getAudioClip(name));
    }
    /// <summary>
    /// The int volume becomes PlayOneShot's float volume scale, so only whole values such as 0 or 1
    /// can be passed.
    /// </summary>
    public void playSound(string name, int vol)
    {
        GetComponent<AudioSource>().PlayOneShot(getAudioClip(name), vol);
    }

    public void playSound(AudioSource audSource, string name)
    {
        audSource.PlayOneShot(getAudioClip(name));
    }
    public void playSound(AudioSource audSource, string name, int vol)
    {
        audSource.PlayOneShot(getAudioClip(name), vol);
    }

    int getAudioIndex(string audName)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].name == audName)
            {
                return i;
            }
        }
        // A missing name also returns 0, which is the same as a match on the first entry.
        return 0;
    }

    int getAudioIndex(AudioClip audClip)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].clip == audClip)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// With duplicate names the first entry wins; an unknown name gives null.
    /// </summary>
    AudioClip getAudioClip(string audName)
    {
        for (int i = 0; i < store.Count; i++)
        {
            if (store[i].name == audName)
            {
                return store[i].clip;
            }
        }
        return null;
    }

}
