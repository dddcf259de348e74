/*
 * Acts as a play button: hovering swaps to the hover texture with a sound, leaving restores the
 * normal texture, and a click plays the confirm sound and loads the scene named by playlevel one
 * second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Playlevel : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public string playlevel;
	public Texture textureNomal;
	public Texture textureHover;
	public Playlevel()
	{
		playlevel = "LEVEL1";
	}
	public virtual void OnMouseEnter()
	{
		GetComponent<Renderer>().material.mainTexture = textureHover;
		this.GetComponent<AudioSource>().PlayOneShot(menuSound);
	}
	public virtual void OnMouseExit()
	{
		GetComponent<Renderer>().material.mainTexture = textureNomal;
	}
	public virtual void OnMouseUp()
	{
		this.GetComponent<AudioSource>().PlayOneShot(ButtonConfirm);
		StartCoroutine(Loadlevel());
	}
	public virtual IEnumerator Loadlevel()
	{
		yield return new WaitForSeconds(1);
		Application.LoadLevel (playlevel);
	}
}
