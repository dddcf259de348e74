// Stand-in for the scene-transition manager: LoadScreen loads the level through Application.LoadLevel;
// the transition prefab is only kept, nothing is shown.
using UnityEngine;

public class SMGameEnvironment
{
	public static SMGameEnvironment Instance { get; } = new SMGameEnvironment();
	public SMSceneManager SceneManager { get; } = new SMSceneManager();
}

public class SMSceneManager
{
	public string TransitionPrefab;
	public void LoadScreen(string screenId) { Application.LoadLevel(screenId); }
}
