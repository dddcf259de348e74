/*
 * Opens the scoreboard from the main menu: Awake hides the scoreboard object, hovering swaps
 * textures with a sound, and a click hides the main menu, shows the scoreboard and resets this
 * button's texture.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class MenuScoreBoard : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture normaltexture;
	public Texture hovertexture;
	public GameObject scoreBoardActivation;
	public GameObject mainMenuActivation;
	public virtual void Awake()
	{
		scoreBoardActivation.SetActive(false);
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
	public virtual void OnMouseUp()
	{
		this.GetComponent<AudioSource> ().PlayOneShot(ButtonConfirm);
		// Unlike the race and trophy buttons, this switch happens at once, with no delay.
		mainMenuActivation.SetActive(false);
		scoreBoardActivation.SetActive(true);
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
}
