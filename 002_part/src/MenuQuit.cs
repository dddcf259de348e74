/*
 * Acts as a quit button: hovering swaps to the hover texture with a sound, leaving restores the
 * normal texture, and a click plays the confirm sound and asks the application to quit.
 */
using UnityEngine;

[System.Serializable]
public class MenuQuit : MonoBehaviour {
	public AudioClip menuSound;
	public AudioClip ButtonConfirm;
	public Texture normaltexture;
	public Texture hovertexture;
	public virtual void OnMouseEnter()
	{
		GetComponent<Renderer>().material.mainTexture = hovertexture;
		this.GetComponent<AudioSource>().PlayOneShot(menuSound);
	}
	public virtual void OnMouseExit()
	{
		GetComponent<Renderer>().material.mainTexture = normaltexture;
	}
	public virtual void OnMouseUp()
	{
		this.GetComponent<AudioSource>().PlayOneShot(ButtonConfirm);
		Application.Quit();
	}
}
