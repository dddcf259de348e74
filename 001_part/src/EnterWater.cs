using UnityEngine;

public class EnterWater : MonoBehaviour {

 	public AudioClip splash;

	private int counter;
	// Use this for initialization
	void Start ()
	{
		counter = 0;
	}

	// Update is called once per frame
	void Update ()
	{
	}

	void OnTriggerEnter(Collider obj)
	{
		if (obj.gameObject.tag == "Water" && counter == 0)
		{
			GetComponent<AudioSource>().PlayOneShot(splash);
			// The counter never resets, so the splash plays only on the first entry into water for
			// this object's lifetime.
			counter++;
		}
    }

}
