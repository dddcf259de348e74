using UnityEngine;

public class ProgressBar : MonoBehaviour {

    public UISlider progressbar;
    public static float progressbarVal = 0;
 
    float rate;
    public static float number;
    public static bool lowFuel;


	// Use this for initialization
	void Start () {

        lowFuel = false;
        progressbar.value = 1f;
        progressbarVal = progressbar.value;
	}

    void FixedUpdate()
    {
        
    }
	
	// Update is called once per frame
	void Update () {

        // Drain per frame is RPM / 2000 * deltaTime * 0.0025; at 2000 RPM and deltaTime 0.02
        // that is 0.00005, 0.0025 a second at any frame rate.
        rate = Engine.CurrentRPM / 2000f;

        number = rate * Time.deltaTime * 0.0025f;


        // Fuel drains only at full speed, so a paused game keeps its fuel.
        if (Time.timeScale == 1)
        {
            progressbar.value -= number;
        }

        else if (Time.timeScale == 0)
        {
            progressbar.value = progressbar.value;
        }
	
        if ((progressbar.value > 0) && (progressbar.value <= 0.1))
        {
            lowFuel = true;

            progressbar.foregroundWidget.color = Color.red;   
        }

        // At exactly zero the engine stops and the bar is hidden.
        if ((progressbar.value == 0))
        {
            Engine.engineIsStopped = true;
            progressbar.foregroundWidget.alpha = 0;   
        }
	}
}
