using UnityEngine;

[System.Serializable]
public class SleepRigidBodys : MonoBehaviour {
	private bool isActive;
	public SleepRigidBodys()
	{
		isActive = true;
	}
	/// <summary>
	/// Start runs after Awake, so the body goes to sleep with its Y position already frozen.
	/// </summary>
	public virtual void Start()
	{
		// to increase efficiency, set all created rigidbodys to sleep first
		gameObject.GetComponent<Rigidbody>().Sleep();
	}
	public virtual void Awake()
	{
		// while active, freeze the vertical position to keep the body from falling
		if (isActive)
		{
			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY;
		}
	}
	public virtual void OnCollisionEnter(Collision acorda)
	{
		// when something hits the body, wake it up by clearing the constraints
		if (acorda != null)
		{
			// wake the body up
			isActive = false;
			// Clearing all constraints drops the Y freeze for good. Awake does not run again, so
			// it is never reapplied.
			gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}
}
