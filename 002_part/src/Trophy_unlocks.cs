/*
 * Trophy pickup that unlocks when a Player-tagged collider enters its trigger or when Unlock is
 * called directly. Unlocking saves trophyNumber under trophyName, shows an UNLOCKED box, plays
 * trophySound and destroys the object after waitBeforeDestroy seconds. Awake removes trophies
 * already earned.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;
[Serializable]
public class Trophy_unlocks : MonoBehaviour
{
	public AudioClip trophySound;

	public float waitBeforeDestroy;

	public string trophyName;

	public int trophyNumber;

	public bool showGUI;

	public bool playsound;

	public Trophy_unlocks()
	{
		waitBeforeDestroy = 3;
		trophyName = "TROPHY1";
		trophyNumber = 1;
		playsound = true;
	}

	public virtual void OnTriggerEnter(Collider hit)
	{
		if (hit.gameObject.tag == "Player")
		{
			Unlock();
		}
	}

	public virtual void Unlock()
	{
		PlayerPrefs.SetInt(trophyName, trophyNumber);
		showGUI = true;
		StartCoroutine(WaitForMe());
	}

	public virtual void Awake()
	{
		if (PlayerPrefs.HasKey(trophyName))
		{
			Destroy(gameObject);
		}
		else
		{
			showGUI = false;
		}
	}

	public virtual IEnumerator WaitForMe()
	{
		// The coroutine runs this check right away inside Unlock, before OnGUI clears playsound,
		// so the first unlock is heard. A repeat Unlock during the wait stays silent.
		if (playsound)
		{
			GetComponent<AudioSource>().PlayOneShot(trophySound);
		}
		yield return new WaitForSeconds(waitBeforeDestroy);
		Destroy(gameObject);
	}

	public virtual void OnGUI()
	{
		if (showGUI)
		{
			playsound = false;
			GUI.Box(new Rect(350, 90, 220, 30), "UNLOCKED: " + trophyName);
		}
	}
}
