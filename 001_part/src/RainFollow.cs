using UnityEngine;

public class RainFollow : MonoBehaviour 
{
	Transform targetTransform;
	public GameObject target;
	// Use this for initialization
	void Start () 
	{
		// Cache the target's transform for reading each frame.
		targetTransform = target.transform;
	}

	// Update is called once per frame
	void Update () 
	{
		// Keeps this object 100 units above the target, copying its x and z.
		transform.position = new Vector3(targetTransform.position.x, targetTransform.position.y + 100, targetTransform.position.z);
	}
}
