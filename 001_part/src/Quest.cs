/// <summary>
/// One brick-match level: board size, colour count, the score to pass, the timer's lifetime and the
/// chances of bombs and stones.
/// </summary>
[System.Serializable]
public class Quest {
	public int wid;
	public int hei;
	public int itemCnt;
	public int point;
	public float lifeTime;
	public float bombRate;
	public float stoneRate;
}
