/*
 * Toggles a music object on click and mirrors its active state in a button sprite.
 */
using UnityEngine;

public class PAUSE_Music : MonoBehaviour {

    bool isStopped;
    public GameObject music;
    public UISprite sprite;
    public string spriteName_On;
    public string spriteName_Off;
    // Use this for initialization
    void Start ()
    {
        isStopped = false;
        sprite.spriteName = spriteName_On;
    }

    /// <summary>
    /// Re-reads the music object every frame, so the sprite also follows changes made elsewhere.
    /// </summary>
    void Update ()
    {
        if (music.active)
        {
            sprite.spriteName = spriteName_On;
        }

        else if (!music.active) 
        {
            sprite.spriteName = spriteName_Off;
        }
    }

    /// <summary>
    /// Only flips the object's active flag; the sprite catches up on the next Update.
    /// </summary>
    void OnClick()
    {
        if (music.active)
        {
            music.active = false;
        }

        else if (!music.active)
        {
            music.active = true;
        }
    }
}
