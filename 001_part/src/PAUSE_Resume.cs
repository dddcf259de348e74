/*
 * Resume button that hides the pause screen and undoes the pause.
 */
using UnityEngine;

public class PAUSE_Resume : MonoBehaviour
{
    bool isPaused;
    public GameObject pauseScreen;
    void OnClick()
    {
        // Does nothing if the screen is already hidden.
        if (pauseScreen.activeSelf)
        {
            /// Hides the pause menu.
            Pause.isPaused = false;

            // Clearing the shared flag lets Pause toggle again.
            pauseScreen.SetActive(false);
            Time.timeScale = 1;
            AudioListener.pause = false;
        }
    }

    void Update()
    {
       
    }
}
