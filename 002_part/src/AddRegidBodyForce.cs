/*
 * Pushes the attached Rigidbody once, on Awake, with a force built from the three inspector-set
 * integers for X, Y and Z.
 */
using UnityEngine;

[System.Serializable]
public class AddRegidBodyForce : MonoBehaviour {
	public int forceYPower;
	public int forceXPower;
	public int forceZPower;
	public AddRegidBodyForce()
	{
		forceYPower = 555555;
		forceXPower = 222222;
		forceZPower = 55522;
	}
	public virtual void Awake()
	{
		GetComponent<Rigidbody>().AddForce(forceXPower, forceYPower, forceZPower);
	}
	public virtual void Update()
	{
	}
}
