/*
 * Names an AudioClip; AudioStore keeps these in its store list.
 */
using UnityEngine;

[System.Serializable]
public class AudioPack
{
    public string name;
    public AudioClip clip;
}
