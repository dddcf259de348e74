/*
 * Reloads the current scene, leaving time scale and audio untouched.
 */
using UnityEngine;

public class ReloadCurrentLevel : MonoBehaviour 
{
	string levelName;
	void OnClick()
	{
		levelName = Application.loadedLevelName;

        SMGameEnvironment.Instance.SceneManager.LoadScreen(levelName);
	}
}
