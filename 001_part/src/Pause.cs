/*
 * Toggles pause from a button click or the Escape key. Pausing shows the pause screen, sets
 * timeScale to 0 and pauses audio, and the second toggle undoes all three. The static isPaused
 * flag is shared, so other scripts can clear it, and pausing is refused while
 * Aircraft.isInstructionActive is true.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class Pause : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component; Start resets it so a new scene doesn't inherit a
    /// stale value.
    /// </summary>
    public static bool isPaused = false;

    public GameObject pauseScreen;
    // Use this for initialization
    void Start()
    {
        isPaused = false;
    }

    // Runs when the button with this object is clicked
    void OnClick()
    {

        // Unpausing needs both the flag and a visible screen; if only one holds, neither branch
        // runs.
        if (!isPaused && !Aircraft.isInstructionActive)
        {
            if (!pauseScreen.activeSelf)
            {
                /// Shows the pause menu
                pauseScreen.SetActive(true);
                // Pausing freezes the game and mutes all audio.
                Time.timeScale = 0;
                AudioListener.pause = true;
                isPaused = true;
            }
        }

        else if (isPaused && pauseScreen.activeSelf)
        {
            pauseScreen.SetActive(false);
            Time.timeScale = 1;
            AudioListener.pause = false;
            isPaused = false;
        }

    }

    void Update()
    {
        // Same toggle as OnClick; Update still runs at timeScale 0, so Escape can unpause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isPaused && !Aircraft.isInstructionActive)
            {
                if (!pauseScreen.activeSelf)
                {
                    /// Shows the pause menu
                    pauseScreen.SetActive(true);
                    Time.timeScale = 0;
                    AudioListener.pause = true;
                    isPaused = true;
                }
            }

            else if (isPaused && pauseScreen.activeSelf)
            {
                pauseScreen.SetActive(false);
                Time.timeScale = 1;
                AudioListener.pause = false;
                isPaused = false;
            }
        }

    }
}
