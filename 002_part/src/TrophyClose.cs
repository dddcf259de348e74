/*
 * Mouse-driven button that swaps its material texture on hover and plays menuSound on enter. On
 * release it plays ButtonConfirm, shows OpenBtn and hides CloseBtn, the reverse of trophyOpen. The
 * mouse events require a collider on this object.
 */
using System;
using UnityEngine;
[Serializable]
public class TrophyClose : MonoBehaviour
{
	public AudioClip ButtonConfirm;

	public AudioClip menuSound;

	public string GoTo;

	public Texture textureNomal;

	public Texture textureHover;

	public GameObject CloseBtn;

	public GameObject OpenBtn;

	public TrophyClose()
	{
		GoTo = "MainMenu";
	}

	public virtual void OnMouseEnter()
	{
		GetComponent<Renderer>().material.mainTexture = textureHover;
		GetComponent<AudioSource>().PlayOneShot(menuSound);
	}

	public virtual void OnMouseExit()
	{
		GetComponent<Renderer>().material.mainTexture = textureNomal;
	}

	public virtual void OnMouseUp()
	{
		GetComponent<AudioSource>().PlayOneShot(ButtonConfirm);
		OpenBtn.gameObject.SetActive(true);
		CloseBtn.gameObject.SetActive(false);
	}
}
