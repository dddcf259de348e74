/*
 * Keeps a static points total that other scripts share, loads it from the saved "points"
 * preference on Start, adds 2 whenever a "PT"-tagged collider enters this trigger, and draws the
 * total as a button.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class ColPoints : MonoBehaviour {
	public GUIStyle PointsGUI;
	public Vector2 PointsPos;
	public static int points = 0;
	public ColPoints()
	{
		PointsPos = new Vector2(5,155);
	}
	public virtual void Start()
	{
		points = PlayerPrefs.GetInt("points");
	}
	public virtual void Update()
	{
	}
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (collision.gameObject.tag == "PT")
		{
			points += 2;
		}
	}
	public virtual void OnGUI()
	{
		GUI.Button(new Rect(PointsPos.x, PointsPos.y, 150, 30), "POINTS: " + points, PointsGUI);
	}
}
