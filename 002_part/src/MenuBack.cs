/*
 * Acts as a clickable menu object: hovering swaps in the hover texture and plays a sound, leaving
 * restores the normal texture, and a click plays the confirm sound, then one second later hides
 * this menu and shows the main menu.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuBack : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture textureNomal;
	public Texture textureHover;
	public GameObject mainMenuActivation;
	public GameObject thismenuActivation;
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
		thismenuActivation.SetActive(false);
		mainMenuActivation.SetActive(true);
	}
}
