using UnityEngine;

public class Engine : MonoBehaviour {

	/// <summary>
	/// The engine's speed, read by ProgressBar to drain the fuel.
	/// </summary>
	public static float CurrentRPM;
	/// <summary>
	/// Set when the fuel runs out.
	/// </summary>
	public static bool engineIsStopped;
}
