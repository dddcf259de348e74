/*
 * Shows or hides level dialogs and lock overlays in a menu, based on unlock values saved in
 * PlayerPrefs. Awake reads the three keys once and Start hides every dialog. OnGUI then reapplies
 * the visibility on each GUI event.
 */
using System;
using UnityEngine;
[Serializable]
public class RaceMenu : MonoBehaviour
{
	private bool level1Show;

	private bool level2Show;

	private bool level3Show;

	public int Level1;

	public int Level2;

	public int Level3;

	public GameObject level1Dialog;

	public GameObject level2Dialog;

	public GameObject level3Dialog;

	public GameObject level1lock;

	public GameObject level2lock;

	public GameObject level3lock;

	public virtual void Start()
	{
		level1Dialog.gameObject.SetActive(false);
		level2Dialog.gameObject.SetActive(false);
		level3Dialog.gameObject.SetActive(false);
	}

	public virtual void Awake()
	{
		// GetInt returns 0 for a missing key, so a level that was never unlocked reads as 0 and
		// shows its lock.
		Level1 = PlayerPrefs.GetInt("LEVEL1");
		Level2 = PlayerPrefs.GetInt("LEVEL2");
		Level3 = PlayerPrefs.GetInt("LEVEL3");
	}

	public virtual void OnGUI()
	{
		if (Level1 == 1)
		{
			level1Show = true;
			if (level1Show)
			{
				level1Dialog.gameObject.SetActive(true);
				level1lock.gameObject.SetActive(false);
			}
		}
		if (Level1 == 0)
		{
			level1lock.gameObject.SetActive(true);
		}
		// A level opens only when its value equals its own number, e.g. LEVEL2 must hold 2. Any
		// other nonzero value leaves that dialog and lock unchanged.
		if (Level2 == 2)
		{
			level2Show = true;
			if (level2Show)
			{
				level2Dialog.gameObject.SetActive(true);
				level2lock.gameObject.SetActive(false);
			}
		}
		if (Level2 == 0)
		{
			level2lock.gameObject.SetActive(true);
		}
		if (Level3 == 3)
		{
			level3Show = true;
			if (level3Show)
			{
				level3Dialog.gameObject.SetActive(true);
				level3lock.gameObject.SetActive(false);
			}
		}
		if (Level3 == 0)
		{
			level3lock.gameObject.SetActive(true);
		}
	}
}
