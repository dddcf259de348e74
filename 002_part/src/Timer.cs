/*
 * A countdown waits waitBeforeStartCount seconds, then ticks countMax seconds. When it ends, it
 * spawns dropObj at this position, plays GateOpen and destroys itself. Awake removes it at once if
 * the levelName key is already saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class Timer : MonoBehaviour
{
	public int countMax;

	private int countDown;

	public AudioClip GateOpen;

	public float waitBeforeStartCount;

	public Transform dropObj;

	public string levelName;

	public Timer()
	{
		waitBeforeStartCount = 3;
		levelName = "LEVEL1";
	}

	public virtual IEnumerator WaitForMe()
	{
		yield return new WaitForSeconds(waitBeforeStartCount);
		StartCoroutine(gameStart());
	}

	public virtual void Awake()
	{
		if (PlayerPrefs.HasKey(levelName))
		{
			Destroy(gameObject);
		}
	}

	public virtual void Start()
	{
		StartCoroutine(WaitForMe());
	}

	public virtual IEnumerator gameStart()
	{
		// Each loop pass waits one second, so a countMax of 5 reaches zero about five seconds
		// after the start delay. A countMax of 0 or less skips the wait entirely.
		countDown = countMax;
		while (countDown > 0)
		{
			yield return new WaitForSeconds(1f);
			countDown--;
		}
		if (countDown <= 0)
		{
			print("unlock");
			Instantiate(dropObj, transform.position, Quaternion.identity);
			GetComponent<AudioSource>().PlayOneShot(GateOpen);
		}
		Destroy(gameObject, 0.5f);
	}

	public virtual void OnGUI()
	{
		GUI.Box(new Rect(350, 20, 120, 30), "Timer: " + countDown);
	}
}
