/*
 * Opens the trophies menu from the main menu: Awake hides the trophies object, hovering swaps
 * textures with a sound, and a click waits 1.2 seconds, then hides the main menu and shows the
 * trophies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuTrophies : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture normaltexture;
	public Texture hovertexture;
	public GameObject menuTropiesActivation;
	public GameObject mainMenuActivation;
	public virtual void Awake()
	{
		menuTropiesActivation.SetActive(false);
	}
	public virtual void OnMouseEnter()
	{
		GetComponent<Renderer>().material.mainTexture = hovertexture;
		this.GetComponent<AudioSource> ().PlayOneShot(menuSound);
	}
	public virtual void OnMouseExit()
	{
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
	/// <summary>
	/// Because this returns IEnumerator, Unity runs the mouse handler as a coroutine, so the yield
	/// delays the switch.
	/// </summary>
	public virtual IEnumerator OnMouseUp()
	{
		this.GetComponent<AudioSource> ().PlayOneShot(ButtonConfirm);
		yield return new WaitForSeconds(1.2f);
		mainMenuActivation.SetActive(false);
		menuTropiesActivation.SetActive(true);
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
}
