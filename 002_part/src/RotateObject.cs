/*
 * Spins the object about its local Z axis at speedRotation degrees per second, whatever the frame
 * rate.
 */
using UnityEngine;

[System.Serializable]
public class RotateObject : MonoBehaviour {
	public float speedRotation;
	public RotateObject()
	{
		speedRotation = 100;
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		transform.Rotate(0, 0, speedRotation * Time.deltaTime);
	}
}
