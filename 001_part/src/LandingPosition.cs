/*
 * Toggles the landing legs on each Space press by rotating both legs 270 degrees about local z and
 * flipping the shared static landing flag.
 */
using UnityEngine;

public class LandingPosition : MonoBehaviour {

	public Transform leftLeg;
	public Transform rightLeg;

	private Vector3 currentLeftLegPos;
	private Vector3 currentRightLegPos;

	public static bool landing=false;

	int counter;



	// Use this for initialization
	void Start () {

		// Resets the static flag on each new instance, since it otherwise keeps its value across
		// scenes.
		landing = false;
	
	}
	
	// Update is called once per frame
	void Update () {



		
		// In these levels the first Space press is only counted. For example, counter 0 on the
		// first press means no rotation and counter becomes 1, so the second press is the first
		// toggle. Counter is never reset within an instance.
		if (Application.loadedLevelName == "Level1" || Application.loadedLevelName == "Level2" || Application.loadedLevelName == "Level3" || Application.loadedLevelName == "Level4"|| Application.loadedLevelName == "Level5" || Application.loadedLevelName == "Level6" || Application.loadedLevelName == "Level10") {
			
			if (Input.GetKeyDown (KeyCode.Space)) {

				if (counter > 0) {

					print ("LANDING!!!!!!");

					if (!landing) {
						// Each toggle undoes the last, so the legs alternate between two poses;
						// landing true means they are in the 270-degree pose.
						leftLeg.Rotate (0, 0, 270, Space.Self);
						rightLeg.Rotate (0, 0, 270, Space.Self);
						landing = true;

					} else {
						leftLeg.Rotate (0, 0, -270, Space.Self);
						rightLeg.Rotate (0, 0, -270, Space.Self);
						landing = false;

					}
					
				}

				counter++;

			}
			
		} else {


			if (Input.GetKeyDown (KeyCode.Space)) {

				print ("LANDING!!!!!!");

				if (!landing) {
					leftLeg.Rotate (0, 0, 270, Space.Self);
					rightLeg.Rotate (0, 0, 270, Space.Self);
					landing = true;

				} else {
					leftLeg.Rotate (0, 0, -270, Space.Self);
					rightLeg.Rotate (0, 0, -270, Space.Self);
					landing = false;

				}

			}

		}







		


		
	}
}
