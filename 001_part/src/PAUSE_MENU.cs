/*
 * Leaves the pause state and loads the Menu screen through the scene manager, ignoring further
 * clicks for seven seconds.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class PAUSE_MENU : MonoBehaviour
{
    bool clickable = true;
    IEnumerator OnClick()
    {
        if (clickable)
        {
            SMGameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
            // Restores the time scale and audio that a pause froze, before the next screen loads.
            Time.timeScale = 1;
            AudioListener.pause = false;

            // Cleared before loading so repeated clicks during the transition don't start a second
            // load.
            clickable = false;
            SMGameEnvironment.Instance.SceneManager.LoadScreen("Menu");

            yield return new WaitForSeconds(7); //Wait 7 seconds
            clickable = true;
        }


    }
}
