/*
 * Works as a level-exit trigger: when a "Player"-tagged object enters and the key named by
 * levelNameData has been saved, it stores the ColPoints total, shows a loading box for waitTime
 * seconds, then loads loadLevelName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NextLevel : MonoBehaviour {
	public float waitTime;
	public bool menuShow;
	public string loadLevelName;
	public string levelNameData;
	public NextLevel()
	{
		waitTime = 2.0f;
		loadLevelName = "LEVEL2";
		levelNameData = "LEVEL2";
	}
	public virtual void OnTriggerEnter(Collider nextUp)
	{
		if (nextUp.gameObject.tag == "Player")
		{
			if (PlayerPrefs.HasKey(levelNameData))
			{
				StartCoroutine(LoadingCurLevel());
				
			}
			else
			{
				Debug.Log("Find the unlock box first!");
			}
		}
	}
	public virtual IEnumerator LoadingCurLevel()
	{
		menuShow = true;
		// Saving the points before the load lets ColPoints.Start in the next scene read the total
		// back.
		PlayerPrefs.SetInt("points", ColPoints.points);
		yield return new WaitForSeconds(waitTime);
		menuShow = false;
		Application.LoadLevel(loadLevelName );
		
	}
	public virtual void OnGUI()
	{
		if (menuShow)
		GUI.Box(new Rect(250, 250, 100, 30), "LOADING...");
	}
}
