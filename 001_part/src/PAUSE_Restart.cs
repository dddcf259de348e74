/*
 * Reloads the current scene after undoing a pause, so it doesn't restart frozen or muted.
 */
using UnityEngine;

public class PAUSE_Restart : MonoBehaviour
{
    string levelName;
    void OnClick()
    {
        levelName = Application.loadedLevelName;
        Time.timeScale = 1;
        AudioListener.pause = false;
        SMGameEnvironment.Instance.SceneManager.LoadScreen(levelName);
    }
}
