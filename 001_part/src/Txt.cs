using UnityEngine;

public class Txt : MonoBehaviour {

	// Use this for initialization
    UILabel label;
	void Start () {
        label = GetComponent<UILabel>();
	
	}
	
	// Update is called once per frame
	void Update () {


        // Outline alpha drops 3 per second, so from 1 it is gone in about a third of a second.
        label.effectColor = new Color(label.effectColor.r, label.effectColor.g, label.effectColor.b, label.effectColor.a - (Time.deltaTime * 3));

	}
}
