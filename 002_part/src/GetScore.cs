/*
 * Keeps a static score loaded from the saved "Pontos" preference and adds scoreOnHit for each
 * collision with a "COM"-tagged object whose relative speed is above 20; the total is drawn in a
 * box.
 */
using UnityEngine;

[ExecuteInEditMode]
[System.Serializable]
public class GetScore : MonoBehaviour {
	public GUIStyle ScoreGUI;
	public Vector2 scorePos;
	public static int score;
	public int scoreOnHit;
	public GetScore()
	{
		scorePos = new Vector2(5,95);
		scoreOnHit = 5;
	}
	public virtual void Start()
	{
		score = PlayerPrefs.GetInt("Pontos");
	}
	public virtual void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "COM")
		{
			if (col.relativeVelocity.magnitude > 20)
			{
				score = score + scoreOnHit;
			}
		}
	}
	public virtual void OnGUI()
	{
		GUI.Box(new Rect(scorePos.x, scorePos.y, 150, 30), "Pontos: " + score, ScoreGUI);
	}
}
