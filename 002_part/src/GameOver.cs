/*
 * Shows a "GameOver" label as soon as the object wakes and loads the "MainMenu" scene five seconds
 * later; both steps come from the coroutine that Awake starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
[System.Serializable]
public class GameOver : MonoBehaviour {
	public bool showGameOver;
	public Vector2 XYpos;
	public GUIStyle guiEstilo;
	public GameOver()
	{
		XYpos = new Vector2(10,150);
	}
	public virtual void Awake()
	{
		StartCoroutine("LoadLevel");
	}
	public virtual void OnGUI()
	{
		if (showGameOver)
		GUI.Label(new Rect(XYpos.x, XYpos.y, 150, 30), "GameOver",  guiEstilo);
	}
	public virtual IEnumerator LoadLevel()
	{
		showGameOver = true;
		yield return new WaitForSeconds(5);
		Application.LoadLevel("MainMenu");
	}
}
