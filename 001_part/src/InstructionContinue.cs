/*
 * Ends an instruction pause when the object is clicked or Space is pressed. It restores time scale
 * to 1, unpauses audio and clears Aircraft.isInstructionActive.
 */
using UnityEngine;

public class InstructionContinue : MonoBehaviour {
	
	public static int touch;

	void OnClick() {

		if (Aircraft.isInstructionActive) {

			Time.timeScale = 1f;
			AudioListener.pause = false;
			Aircraft.isInstructionActive = false;

		}
	}

	void Update () {

		if (Input.GetKeyDown (KeyCode.Space)) {

			if (Aircraft.isInstructionActive) {

				Time.timeScale = 1f;
				AudioListener.pause = false;
				Aircraft.isInstructionActive = false;

			}
		}


		
	}
}
