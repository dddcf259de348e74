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

        // Drain per frame is RPM / 2000 / deltaTime * 0.000001; at 2000 RPM and deltaTime 0.02
        // that is 0.00005.
        rate = Engine.CurrentRPM / 2000f;

        number = (rate / Time.deltaTime) * 0.000001f;


        // Fuel drains only at full speed, so the 0.5 pause scale also stops it.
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
