/*
 * Hides the system cursor on Awake and draws the pointer texture in a 32-pixel box at the mouse
 * position on every GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class randomArrow : MonoBehaviour {
	public Texture2D pointer;
	public virtual void Awake()
	{
		Cursor.visible = false;
	}
	public virtual void Update()
	{
	}
	public virtual void OnGUI()
	{
		Vector2 mousePosition = Event.current.mousePosition;
		GUI.Label (new Rect (mousePosition.x, mousePosition.y, 32, 32), pointer);
	}
}
