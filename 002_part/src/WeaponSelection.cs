/*
 * Chooses between two gun objects with the number keys: Start hides both guns and selects 0, then
 * each frame keys 1 to 4 set Currentgun, and the values 0 and 1 show only Gun0 or only Gun1.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSelection : MonoBehaviour {
	public int Currentgun;
	public string[] NumberOfWeapons;
	public GameObject Gun0;
	public GameObject Gun1;
	public virtual void Start()
	{
		Gun0.gameObject.SetActive(false);
		Gun1.gameObject.SetActive(false);
		Currentgun = 0;
		NumberOfWeapons = new string[4];
		NumberOfWeapons[0] = string.Empty;
		NumberOfWeapons[1] = string.Empty;
		NumberOfWeapons[2] = string.Empty;
		NumberOfWeapons[3] = string.Empty;
	}
	public virtual void Update()
	{
		if (Input.GetKeyDown("1"))
		Currentgun = 0;
		if (Input.GetKeyDown("2"))
		Currentgun = 1;
		if (Input.GetKeyDown("3"))
		Currentgun = 2;
		if (Input.GetKeyDown("4"))
		Currentgun = 3;
		if (Currentgun == 0)
		{
			Gun0.gameObject.SetActive(true);
			Gun1.gameObject.SetActive(false);
		}
		if (Currentgun == 1)
		{
			Gun0.gameObject.SetActive(false);
			Gun1.gameObject.SetActive(true);
		}
		// The branches for 2 and 3 change nothing, so whichever gun was last shown stays active.
		if (Currentgun == 2)
		{
		}
		if (Currentgun == 3)
		{
		}
	}
}
