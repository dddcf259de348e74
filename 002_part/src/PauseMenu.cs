/*
 * Toggles a pause window with the P key by setting Time.timeScale to 0 or 1. The window has
 * buttons to quit, return to scene 0, reload the current scene, and save or load this object's
 * position as three PlayerPrefs floats. Start only reads the saved position into PosPlayer and
 * does not move the object.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class PauseMenu : MonoBehaviour {
	public Rect windowRect;
	private bool GUIControllerBool;
	public string PrimaryWindowName;
	private bool showUI;
	public Vector3 PosPlayer;
	public PauseMenu()
	{
		windowRect = new Rect(20,100,200,300);
		GUIControllerBool = true;
		PrimaryWindowName = "PAUSED";
	}
	public virtual void Start()
	{
		LoadData();
	}
	public virtual void Update()
	{
		bool PauseState = true;
		if (GUIControllerBool && (Input.GetKeyDown(KeyCode.P)))
		{
			if (!showUI)
			{
				showUI = true;
				// At a timeScale of 0, Update and OnGUI still run, so P can unpause the game, but
				// physics and motion scaled by deltaTime stop.
				Time.timeScale = 0;
			}
			else if (showUI == PauseState)
			{
				showUI = false;
				Time.timeScale = 1;
			}
		}
	}
	public virtual void OnGUI()
	{
		if (showUI)
		{
			windowRect = GUI.Window(0, windowRect, WindowFunction, PrimaryWindowName);
		}
	}
	public virtual void  WindowFunction (int windowID) {
		
		if (GUI.Button (new Rect (40,150,120,30), "Exit To Windows")) {
			showUI = false;
			Application.Quit();
			
		}
		
		if (GUI.Button (new Rect (40,100,120,30), "Exit Main Menu")) {
			Application.LoadLevel(0);
			Time.timeScale = 1;
			
		}
		
		if (GUI.Button (new Rect (40,50,120,30), "Retry")) {
			Application.LoadLevel(Application.loadedLevel);
			Time.timeScale = 1;
			
		}
		
		if (GUI.Button (new Rect (40,200,120,30), "Save")) {
			Savedata();
			
		}
		
		if (GUI.Button (new Rect (40,250,120,30), "Load")) {
			
			
			// Loading before any save returns (0,0,0), because GetFloat returns 0 for missing
			// keys.
			transform.position = LoadData();
			
			
		}
		
	}
	public virtual void Savedata()
	{
		PosPlayer = transform.position;
		PlayerPrefs.SetFloat("PlayerPosX", PosPlayer.x);
		PlayerPrefs.SetFloat("PlayerPosY", PosPlayer.y);
		PlayerPrefs.SetFloat("PlayerPosZ", PosPlayer.z);
	}
	public virtual Vector3 LoadData()
	{
		PosPlayer.x = PlayerPrefs.GetFloat("PlayerPosX");
		PosPlayer.y = PlayerPrefs.GetFloat("PlayerPosY");
		PosPlayer.z = PlayerPrefs.GetFloat("PlayerPosZ");
		return PosPlayer;
	}
}
