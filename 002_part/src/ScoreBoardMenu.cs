/*
 * Draws a total-points label at posiX, posiY using the TotalScoreHUG style, but only while a
 * "points" key exists in PlayerPrefs. ExecuteInEditMode makes it draw in the editor too.
 */
using System;
using UnityEngine;
[ExecuteInEditMode]
[Serializable]
public class ScoreBoardMenu : MonoBehaviour
{
	public int posiX;

	public int posiY;

	public int killposiX;

	public int killposiY;

	private string Nome;

	public string LoadingMainMenuScene;

	public GUIStyle TotalScoreHUG;

	public ScoreBoardMenu()
	{
		posiX = 170;
		posiY = 20;
		killposiX = 190;
		killposiY = 20;
		Nome = string.Empty;
		LoadingMainMenuScene = "MainMenu";
	}

	public virtual void Start()
	{
		Nome = PlayerPrefs.GetString("NomeDo");
	}

	public virtual void OnGUI()
	{
		if (PlayerPrefs.HasKey("points"))
		{
			GUI.Label(new Rect(posiX, posiY, 200, 30), "Total Points: " + PlayerPrefs.GetInt("points"), TotalScoreHUG);
		}
	}
}
