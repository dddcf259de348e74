using UnityEngine;

/// <summary>
/// A grid cell offered to a landing shot: row, column, colour state and world position.
/// </summary>
public class BubbleInfo {
	public int r;
	public int c;
	public int state;
	public Vector3 pos;

	public BubbleInfo(int r, int c, int state, Vector3 pos) {
		this.r = r;
		this.c = c;
		this.state = state;
		this.pos = pos;
	}
}
