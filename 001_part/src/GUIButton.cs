using UnityEngine;

/// <summary>
/// A button GUIManager routes touches to. A touch shows the press by shrinking the button to 90% of
/// its scale; the release puts the scale back.
/// </summary>
public class GUIButton : MonoBehaviour
{
	private Vector3 baseScale;

	void Awake ()
	{
		baseScale = transform.localScale;
	}

	public void touched ()
	{
		transform.localScale = baseScale * 0.9f;
	}

	public void touchedUp ()
	{
		transform.localScale = baseScale;
	}
}
