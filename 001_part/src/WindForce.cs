/*
 * Pushes this object's rigidbody backward whenever it enters a trigger tagged Wind.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WindForce : MonoBehaviour {

	void Start () 
	{
	}
	
	private void OnTriggerEnter(Collider obj)
	{
		if(obj.gameObject.tag == "Wind")
		{
			// The push follows this object's own facing, not the wind collider's.
			GetComponent<Rigidbody>().AddForce(-transform.forward*5000);
		}
	}
}
