/*
 * Acts as a new-game button: hovering swaps textures and plays a sound, and a click wipes saved
 * progress, plays the confirm sound, and after 1.5 seconds marks LEVEL1 as unlocked and loads the
 * scene named by LoadThe.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

[ExecuteInEditMode]
[System.Serializable]
public class MenuNewGame : MonoBehaviour {
	public string LoadThe;
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture normaltexture;
	public Texture hovertexture;
	public MenuNewGame()
	{
		LoadThe = "LEVEL1";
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
		// Clears unlocks, trophies, points, score and kills so a new game starts empty. Keys not
		// listed here survive.
		PlayerPrefs.DeleteKey("LEVEL1");
		PlayerPrefs.DeleteKey("LEVEL2");
		PlayerPrefs.DeleteKey("LEVEL3");
		PlayerPrefs.DeleteKey("LEVEL4");
		PlayerPrefs.DeleteKey("TROPHY1");
		PlayerPrefs.DeleteKey("TROPHY2");
		PlayerPrefs.DeleteKey("TROPHY3");
		PlayerPrefs.DeleteKey("TROPHY4");
		PlayerPrefs.DeleteKey("points");
		PlayerPrefs.DeleteKey("Pontos");
		PlayerPrefs.DeleteKey("kills");
		StartCoroutine(Loadlevel());
		this.GetComponent<AudioSource> ().PlayOneShot(ButtonConfirm);
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
	public virtual IEnumerator Loadlevel()
	{
		yield return new WaitForSeconds(1.5f);
		// The click deleted LEVEL1, so it is written back here just before loading; NextLevel only
		// tests such keys with HasKey, so it is the key's presence that unlocks a level.
		PlayerPrefs.SetInt("LEVEL1", 1);
		Application.LoadLevel(LoadThe);
	}
}
