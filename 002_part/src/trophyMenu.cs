/*
 * Trophy-menu counterpart of RaceMenu. Awake reads TROPHY1 to TROPHY3 from PlayerPrefs and Start
 * hides the three dialogs. Each OnGUI call then shows the dialog and hides the lock for an earned
 * trophy, or shows the lock when no value is saved.
 */
using System;
using UnityEngine;
[Serializable]
public class trophyMenu : MonoBehaviour
{
	private bool trophy1Show;

	private bool trophy2Show;

	private bool trophy3Show;

	public int trophy1;

	public int trophy2;

	public int trophy3;

	public GameObject trophy1Dialog;

	public GameObject trophy2Dialog;

	public GameObject trophy3Dialog;

	public GameObject trophy1lock;

	public GameObject trophy2lock;

	public GameObject trophy3lock;

	public virtual void Start()
	{
		trophy1Dialog.gameObject.SetActive(false);
		trophy2Dialog.gameObject.SetActive(false);
		trophy3Dialog.gameObject.SetActive(false);
	}

	public virtual void Awake()
	{
		// A missing key reads as 0, and that is the value that turns the lock on.
		trophy1 = PlayerPrefs.GetInt("TROPHY1");
		trophy2 = PlayerPrefs.GetInt("TROPHY2");
		trophy3 = PlayerPrefs.GetInt("TROPHY3");
	}

	public virtual void OnGUI()
	{
		if (trophy1 == 1)
		{
			trophy1Show = true;
			if (trophy1Show)
			{
				trophy1Dialog.gameObject.SetActive(true);
				trophy1lock.gameObject.SetActive(false);
			}
		}
		if (trophy1 == 0)
		{
			trophy1lock.gameObject.SetActive(true);
		}
		// A trophy counts as earned only when its value equals its index, e.g. TROPHY2 must be 2.
		// This matches the trophyNumber that Trophy_unlocks stores under that name.
		if (trophy2 == 2)
		{
			trophy2Show = true;
			if (trophy2Show)
			{
				trophy2Dialog.gameObject.SetActive(true);
				trophy2lock.gameObject.SetActive(false);
			}
		}
		if (trophy2 == 0)
		{
			trophy2lock.gameObject.SetActive(true);
		}
		if (trophy3 == 3)
		{
			trophy3Show = true;
			if (trophy3Show)
			{
				trophy3Dialog.gameObject.SetActive(true);
				trophy3lock.gameObject.SetActive(false);
			}
		}
		if (trophy3 == 0)
		{
			trophy3lock.gameObject.SetActive(true);
		}
	}
}
