/*
 * Switches from the main menu to the race menu: Awake makes the main menu active and the race menu
 * inactive, hovering swaps textures with a sound, and a click swaps which menu is active after 1.5
 * seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuRace : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture normaltexture;
	public Texture hovertexture;
	public GameObject racemenuActivation;
	public GameObject mainMenuActivation;
	public virtual void Awake()
	{
		racemenuActivation.SetActive(false);
		mainMenuActivation.SetActive(true);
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
	/// delays the switch without a StartCoroutine call.
	/// </summary>
	public virtual IEnumerator OnMouseUp()
	{
		this.GetComponent<AudioSource> ().PlayOneShot(ButtonConfirm);
		yield return new WaitForSeconds(1.5f);
		mainMenuActivation.SetActive(false);
		racemenuActivation.SetActive(true);
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
}
