using UnityEngine;
using System.Collections;

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{

	// The name of the level to be loaded (in string format)
	public string levelName;
	private bool clickable = true;

	IEnumerator OnClick ()
	{
		if (clickable) {
			//When the item is clicked, load up the specified level.
			if (!string.IsNullOrEmpty (levelName)) {
				if (levelName == "Level1" || levelName == "Level2" || levelName == "Level3" || levelName == "Level4" ||
					levelName == "Menu" || levelName == "LevelSelect") {
					SMGameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
				} else {
					SMGameEnvironment.Instance.SceneManager.TransitionPrefab = "Transitions/SMFadeTransition";
				}
				// Blocks repeat taps until the seven-second wait ends, so the same scene load is
				// not started twice.
				clickable = false;
				SMGameEnvironment.Instance.SceneManager.LoadScreen(levelName);
			}

			// Runs even with no level name; the flag then stays true.
			yield return new WaitForSeconds(7.0f);
			clickable = true;
		}
	}

}
