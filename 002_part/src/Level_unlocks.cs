/*
 * Trigger that records a level unlock in PlayerPrefs when a Player-tagged collider enters, and
 * removes itself on later loads once that level's key exists.
 */
using System;
using UnityEngine;
[Serializable]
public class Level_unlocks : MonoBehaviour
{
	public string levelName;

	public int levelNumber;

	public Level_unlocks()
	{
		levelName = "LEVEL1";
		levelNumber = 1;
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			PlayerPrefs.SetInt("Pontos", GetScore.score);
			PlayerPrefs.SetInt(levelName, levelNumber);
			Destroy(gameObject);
		}
	}

	public virtual void Awake()
	{
		if (PlayerPrefs.HasKey(levelName))
		{
			Destroy(gameObject);
		}
	}
}
