using UnityEngine;

public class Aircraft : MonoBehaviour {

	/// <summary>
	/// True while an instruction screen is up; InstructionContinue clears it and Pause waits for it.
	/// </summary>
	public static bool isInstructionActive;
}
