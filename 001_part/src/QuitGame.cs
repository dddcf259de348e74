/*
 * Offers a button handler that asks the application to quit.
 */
using UnityEngine;

public class QuitGame : MonoBehaviour
{
	public void OnExitButtonClicked()
	{
		Application.Quit ();
	}
}
