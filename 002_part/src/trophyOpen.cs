/*
 * Mouse-driven button that starts with CloseBtn hidden and swaps its texture on hover, playing
 * menuSound on enter. On release it plays ButtonConfirm, shows CloseBtn and hides OpenBtn, the
 * reverse of TrophyClose.
 */
using System;
using UnityEngine;
[Serializable]
public class trophyOpen : MonoBehaviour
{
	public AudioClip ButtonConfirm;

	public AudioClip menuSound;

	public string GoTo;

	public Texture textureNomal;

	public Texture textureHover;

	public GameObject CloseBtn;

	public GameObject OpenBtn;

	public trophyOpen()
	{
		GoTo = "MainMenu";
	}

	public virtual void Start()
	{
		CloseBtn.gameObject.SetActive(false);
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
		CloseBtn.gameObject.SetActive(true);
		OpenBtn.gameObject.SetActive(false);
	}
}
