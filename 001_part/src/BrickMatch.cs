/*
 * Runs a column brick-matching game on a 10 by 32 grid that is stored twice: levelState holds each
 * cell's value (0 empty, 10 bomb, 11 stone) and itemTable holds the matching Transform. Both are
 * indexed [x][y], and y grows downward on screen. The pointer picks a column wall; GrabItem then
 * lifts the lowest run of like bricks through PopItem, and a second grab drops it through
 * PushItem. A drop starts RemoveConnected, which clears groups of four or more, closes gaps
 * through MoveDownItems and rechecks every moved brick. AddRow pushes every brick one cell down
 * and inserts a new top row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class BrickMatch : MonoBehaviour {

	/// <summary>
	/// Values 1 to itemCnt are ordinary bricks, 10 clears its whole column when dropped, and 11
	/// can't be grabbed.
	/// </summary>
	public int[][] levelState;
	public Transform[][] itemTable;
	public GameObject brickPrefab;

	public Quest[] levelInfo;
	/// <summary>
	/// Index into levelInfo; RemoveConnected advances it and reloads the scene once it reaches
	/// levelInfo.Length.
	/// </summary>
	public int curLevel;

	/// <summary>
	/// Hold the level's own size only while MakeStage builds it; afterwards they are 32 and 10, so
	/// every scan covers the full arrays.
	/// </summary>
	public int lvlH;
	public int lvlW = 10;

	public float lifeTime;

	/// <summary>
	/// Setting it true makes the next Update start MakeStage once, and then it resets itself.
	/// </summary>
	public bool testCheck;
	/// <summary>
	/// Gates pointer input and AddRow; it is false while a stage builds or a match chain resolves.
	/// </summary>
	public bool canTouch = false;

	public float hitTime;

	public Ray ray;
	public RaycastHit hit;

	public LayerMask brickLayer;
	public LayerMask wallLayer;

	/// <summary>
	/// Non-null between PopItem and PushItem, and while it is set, the run of bricks above it is
	/// parented to it.
	/// </summary>
	public Transform hitItem;
	/// <summary>
	/// Value of the carried run, or -1 after a drop.
	/// </summary>
	public int hitState;
	/// <summary>
	/// Carried bricks with hitItem first, in the order PushItem stacks them.
	/// </summary>
	public List<Transform> hitItems;
	public List<Transform> moveItems;
	/// <summary>
	/// Bricks RemoveConnected still has to check; MoveDownItems appends every brick it shifts.
	/// </summary>
	public List<Transform> movedBricks;

	/// <summary>
	/// PushItem sets it to 0, and each RemoveConnected call raises it before scoring, so the first
	/// group scores at 1.
	/// </summary>
	public int combo = 1;
	/// <summary>
	/// Per-stage score compared with the level's point value and reset by ClearStage, while
	/// totalScore keeps adding up.
	/// </summary>
	public int score;
	public int totalScore;

	public GameObject scorePrefab;
	public GameObject sparksPrefab;
	public GameObject wallPrefab;

	public GameObject objTimer;

	public static BrickMatch use;
	public Transform character;
	public Transform rayObj;
	Collider colWall;
	/// <summary>
	/// Column index x the character stands under; it changes only when CanGo allows the move.
	/// </summary>
	int characterRow;
	/// <summary>
	/// Disabling the component keeps Update idle until MakeStage enables it.
	/// </summary>
	void Start () {
		use = this;
		enabled = false;
		AudioStore.Play ("zigzig");
	}


	void Update () {
		if (testCheck) {
			testCheck = false;
			StartCoroutine(MakeStage ());
		}

		if (!canTouch)
			return;

		// With touches, the loop stops at the first ray that hits a wall; if none hits, ray keeps
		// the last touch and the raycast below fails.
		for (int i = 0; i < Input.touches.Length; i++) {
			ray = Camera.main.ScreenPointToRay (Input.touches [i].position);
			if (Physics.Raycast (ray, out hit, float.PositiveInfinity, wallLayer))
				break;
		}

		if (Input.touches.Length == 0) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		}

		if (Physics.Raycast (ray, out hit, float.PositiveInfinity, wallLayer)) {
			colWall = hit.collider;
			// The third '_' token of the wall's name is the column index x.
			int r = int.Parse (colWall.name.Split ('_') [2]);

			// Clearing colWall on refusal also makes the next GrabItem do nothing.
			if (!CanGo (characterRow, r)) {
				colWall = null;
				return;
			}

			// Only the chosen wall stays visible, which marks the selected column.
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("wall")) {
				go.GetComponent<Renderer> ().enabled = false;
			}

			colWall.GetComponent<Renderer> ().enabled = true;

			character.position = new Vector3 (colWall.transform.position.x, -11.8f, 0.5f);
			characterRow = r;

			// The carried run follows the character to the new column, and its parented bricks
			// move with it.
			if (hitItem && colWall) {
				hitItem.position = new Vector3 (colWall.transform.position.x, -12f, 0f);
			}

		}

	}

	public void PrintState(){
		string str = string.Empty;
		for (int y = 0; y < lvlH; y++) {
			for (int x = 0; x < lvlW; x++) {
				str += levelState [x] [y] + string.Empty;
			}
			str+="\n";
		}
		Debug.Log ("LevelState: \n" + str);
	}

	public void PopItem(){
		AudioStore.Play ("down");
		// Gives up and drops hitItem when the cell just below it (y + 1) is filled.
		if (levelState [GetRow (hitItem)] [GetCol (hitItem) + 1] != 0) {
			hitItem = null;
			return;
		}

		Debug.Log (hitItem.name + ":" + GetConnected(hitItem).Count);

		// Read before the cells are cleared below.
		hitState = levelState [GetRow (hitItem)] [GetCol (hitItem)];
		// Only the unbroken run of same-coloured bricks above it in its column is parented to
		// hitItem, so the whole run moves as one object until PushItem detaches them.
		foreach (Transform tr in GetConnected(hitItem)) {
			if (tr != hitItem && GetRow(hitItem) == GetRow(tr) && Enumerable.Range (GetCol (tr), GetCol (hitItem) - GetCol (tr)).All (ii => levelState [GetRow (hitItem)] [ii] == hitState))
				tr.parent = hitItem;
		}
		hitItems.Clear ();
		// GetComponentsInChildren returns hitItem itself first, so hitItems[0] is hitItem. Both
		// writes find the brick through itemTable before its entry is nulled; after that, GetRow
		// and GetCol return -1 for it.
		foreach (Transform tr in hitItem.GetComponentsInChildren<Transform> ()) {
			levelState [GetRow (tr)] [GetCol (tr)] = 0;
			itemTable [GetRow (tr)] [GetCol (tr)] = null;
			hitItems.Add (tr);
		}

	}

	public void PushItem(){
		
		AudioStore.Play ("up");
		// Detaching lets FixTable place each dropped brick on its own cell.
		hitItem.DetachChildren ();
		// Index r is the column picked by the wall under the pointer; c becomes its lowest empty
		// cell among all lvlH cells (0 if none is empty), and the lifted bricks fill c upward in
		// hitItems order.
		hitItem = null;

		int r = int.Parse (colWall.name.Split ('_') [2]);
		int c = 0;
		for (int ii = 0; ii < lvlH; ii++) {
			if (levelState [r][ii] == 0) {
				c = ii;
				break;
			}
		}
		// Example: a column with y 0 to 4 filled and three carried bricks gives c = 5, so cells 5,
		// 6 and 7 get hitState and hitItems[0..2].
		for (int ii = c; ii < c + hitItems.Count; ii++) {
			levelState [r] [ii] = hitState;
			itemTable [r] [ii] = hitItems [ii - c];
		}

		movedBricks.Clear ();
		// Only the former hitItem seeds the chain check; GetConnected from it reaches the rest of
		// the run.
		movedBricks.Add (hitItems [0]);
		// Snaps and renames the dropped bricks so the bomb test below finds their new cells.
		FixTable ();
		combo = 0;

		// A bomb destroys every non-empty cell in column r at 100 points each, because combo is 1;
		// five bricks give 500 points and the popup "5 x 100".
		if (levelState [GetRow (hitItems [0])] [GetCol (hitItems [0])] == 10) { // bomb
			AudioStore.Play ("bomb");
			combo = 1;
			List<Transform> connectedBricks = new List<Transform> ();
			for (int ii = 0; ii < lvlH; ii++) {
				if (levelState [r] [ii] == 0)
					continue;
				connectedBricks.Add (itemTable [r] [ii]);
			}
			foreach (Transform brick in connectedBricks) {
				Instantiate (sparksPrefab, brick.position, brick.rotation);
				levelState [GetRow (brick)] [GetCol (brick)] = 0;
				itemTable [GetRow (brick)] [GetCol (brick)] = null;
				Destroy (brick.gameObject);
				ShowUp_Score (100 * combo);
			}

			GameObject goScore = Instantiate (scorePrefab);
			goScore.transform.Find ("txt_0").GetComponent<TextMesh> ().color = new Color (Random.value, Random.value, Random.value, 1f);
			// The text appends "00" to combo, so combo 3 reads "x 300", which matches 100 * combo.
			goScore.transform.Find ("txt_0").GetComponent<TextMesh> ().text = connectedBricks.Count + " x " + combo + "00";
			goScore.transform.Find ("txt_1").GetComponent<TextMesh> ().text = connectedBricks.Count + " x " + combo + "00";
			Destroy (goScore, 2f);

			FixTable ();
		} else {
			// The coroutine runs synchronously until its first yield, so a matched group is
			// already gone before the lines below run.
			StartCoroutine (RemoveConnected (movedBricks [0]));
		}
		hitState = -1;
		hitItems.Clear ();

		Debug.Log ("drag up on "+r+"::"+c);
		FixTable ();
		PrintState ();
	}

	public void StartMatch(){
		StartCoroutine (MakeStage ());
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, which is why MakeStage yields once after this
	/// call. With both tables null, the grid methods need MakeStage to rebuild them.
	/// </summary>
	public void ClearStage(){
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("brick")) {
			Destroy (go);
		}
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("lastWall")) {
			Destroy (go);
		}
		itemTable = null;
		levelState = null;

		objTimer.GetComponent<Animation> ().Stop ();
		score = 0;
		character.gameObject.SetActive (false);
	}

	/// <summary>
	/// Shows the level banner for 2.5 seconds, then spawns one brick per frame, and sets canTouch
	/// only once every brick and the timer are in place.
	/// </summary>
	IEnumerator MakeStage(){
		canTouch = false;
		ClearStage ();
		yield return null;
		transform.Find ("_NextLevel").gameObject.SetActive (true);
		transform.Find ("_GameOver").gameObject.SetActive (false);
		transform.Find ("_NextLevel").Find ("txt_level").GetComponent<TextMesh> ().text = "LEVEL " + (curLevel + 1);
		GameObject.Find ("Anim_Level").transform.Find ("txt_level").GetComponent<TextMesh> ().text = "LEVEL " + (curLevel + 1);
		Camera.main.GetComponent<AudioSource> ().mute = true;
		AudioStore.Play ("winopen1");
		yield return new WaitForSeconds (.5f);

		AudioStore.Play ("zigzig");

		yield return new WaitForSeconds (2f);
		AudioStore.Play ("bonus");
		transform.Find ("_NextLevel").gameObject.SetActive (false);
		enabled = true;
		Camera.main.GetComponent<AudioSource> ().mute = false;
		character.gameObject.SetActive (true);

		lvlW = levelInfo [curLevel].wid;
		lvlH = levelInfo [curLevel].hei;

		lifeTime = levelInfo [curLevel].lifeTime;

		// The arrays are always 10 by 32 whatever the level size, which leaves room for AddRow to
		// push rows down.
		levelState = new int[10][];
		itemTable = new Transform[10][];

		for (int ii = 0; ii < 10; ii++) {
			levelState [ii] = new int[32];
			itemTable [ii] = new Transform[32];
		}

		int rnd = 0;

		// The integer arithmetic gives -lvlW; with lvlW 10, x 0 sits at -10 and x 9 at 8, the same
		// range MoveDir keeps rayObj inside.
		float px = -lvlW * 2 / 2;
		float py = 2;

		for (int yy = 0; yy < lvlH; yy++) {
			for (int xx = 0; xx < lvlW; xx++) {

				// The integer Random.Range excludes its upper bound, giving 1..itemCnt. The stone
				// draw happens only when the bomb draw fails, so bombRate 0.1 and stoneRate 0.2
				// give stones with probability 0.9 * 0.2 = 0.18.
				rnd = Random.Range (1, levelInfo [curLevel].itemCnt+1);


				if (Random.value < levelInfo [curLevel].bombRate) {
					rnd = 10;
				} else if (Random.value < levelInfo [curLevel].stoneRate) {
					rnd = 11;
				}

				levelState [xx] [yy] = rnd;

				GameObject go = Instantiate (brickPrefab, new Vector3 (px + 2 * xx, py - yy, 0), Quaternion.identity);
				go.name = "item_" + xx + "_" + yy + "_" + rnd;
				go.GetComponent<Renderer> ().material.mainTexture = Resources.Load ("Texture/brick/" + levelState [xx] [yy]) as Texture2D;
				itemTable [xx] [yy] = go.transform;

				yield return null;
			}

		}

		// Restores the full array size so later scans reach the rows AddRow pushes down.
		lvlW = 10;
		lvlH = 32;


		yield return null;
		// Playback speed is inversely proportional to lifeTime, so lifeTime 4 plays at half the
		// speed of lifeTime 2.
		objTimer.GetComponent<Animation> () ["anim_timer"].speed = 2f / levelInfo [curLevel].lifeTime;
		objTimer.GetComponent<Animation> ().Play ("anim_timer");
		canTouch = true;
	}

	/// <summary>
	/// Column to is checked first; then the loop checks from and each column on the way, stopping
	/// on reaching to. Each checked column needs at least 3 free cells and at least one more than
	/// the carried count. Example: carrying 2 bricks from 2 to 5 checks 5, 2, 3 and 4, each needing
	/// 3. When from equals to, the one column is checked twice.
	/// </summary>
	public bool CanGo(int from, int to){
		int row = to;
		if (GetRowSpace (row) < 3) {
			return false;
		}
			
		if (GetRowSpace (row) < hitItems.Count + 1)
			return false;

			row = from;
		do {
			if (GetRowSpace (row) < 3) {
				return false;
			}

			if (GetRowSpace (row) < hitItems.Count + 1)
				return false;

			if (row < to) {
				row++;
			} else if (row > to) {
				row--;
			}

		} while(row != to);

		return true;
	}

	/// <summary>
	/// Counts empty cells from y 15 upward until the first filled cell, which is the free space at
	/// the bottom of the 16-row play area. Bricks at y 0 to 9 give 6.
	/// </summary>
	public int GetRowSpace(int r){
		int s = 0;
		for (int ii = 15; ii >= 0; ii--) {
			if (levelState [r] [ii] == 0)
				s++;
			else
				break;
		}
		return s;
	}

	/// <summary>
	/// Moves rayObj one column (2 units): left for false and right for true, kept within -10 to 8.
	/// </summary>
	public void MoveDir(bool dir){
		if (dir == false) {
			if (rayObj.position.x > -10) {
				rayObj.position += Vector3.left * 2;
			}
		}

		if (dir == true) {
			if (rayObj.position.x < 8) {
				rayObj.position +=  Vector3.right * 2;
			}
		}
	}

	public void GrabItem(){
		if (!colWall || !canTouch || !enabled)
			return;

		int r = int.Parse (colWall.name.Split ('_') [2]);

		if (!CanGo (characterRow,r)) {
			colWall = null;
			return;
		}
		
		// The first grab lifts a run and the next one drops it.
		if (hitItem == null) {
			
			// Scanning from y 15 finds the lowest brick in the column; if it is a stone, the grab
			// does nothing.
			for (int ii = 15; ii >= 0; ii--) {
				if (!itemTable [r] [ii])
					continue;
				if (levelState [r] [ii] == 11) {
					AudioStore.Play ("stone");
					break;
				}		

				hitItem = itemTable [r] [ii];
				PopItem ();

				break;
			}

		} else {		
			PushItem ();

		}
		if (hitItem && colWall) {
			hitItem.position = new Vector3 (colWall.transform.position.x, -12f, 0f);
		}
	}

	public void AddRow(){

		if (!canTouch)
			return;

		if (!enabled)
			return;
		GameObject go;
		int i, j;
		int rnd = 0;
		float px = -lvlW * 2 / 2;
		float py = 2;

		for (i = 0; i < lvlW; i++) {
			// Copying from the bottom up moves each cell before it is overwritten and leaves y 0
			// free for the new row.
			for (j = lvlH - 1; j > 0; j--) {
				if (itemTable [i] [j - 1]) {
					itemTable [i] [j - 1].transform.position += Vector3.down;
					// The game ends when a brick would land on y 15 or lower, or when the
					// character's column fails CanGo against itself.
					if (j > 14 || (i == characterRow && !CanGo(characterRow,characterRow)) ) { // gameover
						ClearStage ();
						enabled = false;
						transform.Find ("_GameOver").gameObject.SetActive (true);
						foreach (GameObject gob in GameObject.FindGameObjectsWithTag("wall")) {
							gob.GetComponent<Renderer> ().enabled = false;
						}
						AudioStore.Play ("gameover");
						Camera.main.GetComponent<AudioSource> ().mute = true;
						return;
					}
				}
				itemTable [i] [j] = itemTable [i] [j - 1];
				levelState [i] [j] = levelState [i] [j - 1];
			}
		}

		j = 0;
		for (i = 0; i < lvlW; i++) {
			
			rnd = Random.Range (1, levelInfo [curLevel].itemCnt+1);

			if (Random.value < levelInfo [curLevel].bombRate) {
				rnd = 10;
			} else if (Random.value < levelInfo [curLevel].stoneRate) {
				rnd = 11;
			}

			levelState [i] [j] = rnd;

			go = Instantiate (brickPrefab, new Vector3 (px + 2 * i, py - j, 0), Quaternion.identity);
			go.name = "item_" + i + "_" + j + "_" + rnd;
			go.GetComponent<Renderer> ().material.mainTexture = Resources.Load ("Texture/brick/" + levelState [i] [j]) as Texture2D;
			itemTable [i] [j] = go.transform;
		}

		// Snaps the shifted bricks and renames them so their name tokens match their new cells.
		FixTable ();
	}

	/// <summary>
	/// Groups of 4 or more same-value bricks are destroyed at 100 * combo each, and MoveDownItems
	/// then closes the gaps. Each remaining movedBricks entry gets a chained call with combo one
	/// higher, so a first group of 4 scores 400 and a chained group of 5 scores 1000.
	/// </summary>
	IEnumerator RemoveConnected(Transform brick){
		canTouch = false;

		combo++;
		List<Transform> brickGroup = GetConnected (brick);
		if (brickGroup.Count > 3) {
			AudioStore.Play ("crash");
			foreach (Transform tr in brickGroup) {
				Instantiate (sparksPrefab, tr.position, tr.rotation);
				levelState [GetRow (tr)] [GetCol (tr)] = 0;
				itemTable [GetRow (tr)] [GetCol (tr)] = null;
				Destroy (tr.gameObject);
				ShowUp_Score (100 * combo);
			}

			GameObject goScore = Instantiate (scorePrefab);
			goScore.transform.Find ("txt_0").GetComponent<TextMesh> ().color = new Color (Random.value, Random.value, Random.value, 1f);
			goScore.transform.Find ("txt_0").GetComponent<TextMesh> ().text = brickGroup.Count + " x " + combo + "00";
			goScore.transform.Find ("txt_1").GetComponent<TextMesh> ().text = brickGroup.Count + " x " + combo + "00";
			Destroy (goScore, 2f);

			FixTable ();
			yield return StartCoroutine (MoveDownItems ());
		}

		movedBricks.Remove(brick);
		// The chained call ends the chain, so only it gives touch back and checks the level.
		if (movedBricks.Count > 0) {
			yield return StartCoroutine (RemoveConnected (movedBricks [0]));
			yield break;
		}

		canTouch = true;
		// On a level clear, input stops and a wall is placed for each y from 15 up to just below
		// the lowest filled y, at 500 points each. A lowest brick at y 9 gives six walls and 3000
		// points.
		if (score > levelInfo [curLevel].point) {
			enabled = false;
			canTouch = false;
			colWall.GetComponent<Renderer> ().enabled = false;
			objTimer.GetComponent<Animation> ().Stop ();
			yield return null;
			curLevel++;
			if (curLevel == levelInfo.Length) {
				Application.LoadLevel (Application.loadedLevel);
			}
			// Ends as the largest y holding any brick, or -1 when the grid is empty.
			int lastCol = -1;
			float px = -lvlW * 2 / 2;
			float py = 2;
			for (int j = lvlH - 1; j >= 0; j--) {
				for (int i = 0; i < lvlW; i++) {
					if (levelState [i] [j] != 0) {
						lastCol = j;
						break;
					}
				}
				if (lastCol >= 0)
					break;
			}

			Debug.Log ("lastcol : " + lastCol);
			AudioStore.Play ("levelclear");
			yield return null;
			for (int j = 15; j > lastCol; j--) {

				AudioStore.Play ("levelblock");
				Instantiate (wallPrefab, new Vector3 (-1, py - j, 0), Quaternion.identity);
				ShowUp_Score (500);
				yield return new WaitForSeconds (.2f);
			}

			AudioStore.Play ("levelclear2");
			yield return new WaitForSeconds (2f);

			StartMatch ();
		}

	}

	/// <summary>
	/// For each empty cell, every brick at a larger y in the same column is collected once, in
	/// ascending y within each column.
	/// </summary>
	public bool ExistMoves(){ // find bricks above empty space
		moveItems.Clear ();
		for (int c = 0; c < lvlW; c++) {
			for (int r = 0; r < lvlH; r++) {
				if (levelState [c][r] == 0) {
					for (int j = r + 1; j < lvlH; j++) {
						if (itemTable [c] [j] != null && !moveItems.Contains (itemTable [c] [j])) {
							moveItems.Add (itemTable [c] [j]);
						}
					}
				}
			}

		}

		if (moveItems.Count > 0) {
			return true;
		}
		return false;	
	}

	/// <summary>
	/// Each pass moves the collected bricks one cell toward y 0 (one unit up on screen), eases them
	/// for 0.2 seconds, snaps them and then updates the tables. Passes repeat until ExistMoves
	/// finds nothing.
	/// </summary>
	IEnumerator MoveDownItems(){
		List<Vector3> nextPos = new List<Vector3> ();
		while (ExistMoves ()) {
			nextPos.Clear ();
			for (int i = 0; i < moveItems.Count; i++) {
				int r = GetRow (moveItems [i]);
				int c = GetCol (moveItems [i]);
				// Targets are taken before any table change, because GetRow and GetCol search
				// itemTable.
				Vector3 nPos = itemTable [r] [c].position - Vector3.down;
				nextPos.Add (nPos);
			}

			float time = 0.2f;
			while (time > 0) {
				for (int i = 0; i < moveItems.Count; i++) {
					int r = GetRow (moveItems [i]);
					int c = GetCol (moveItems [i]);
					itemTable [r] [c].position = Vector3.Lerp (itemTable [r] [c].position, nextPos [i], Time.deltaTime * 5);
				}
				time -= Time.deltaTime;
				yield return null;
			}

			for (int i = 0; i < moveItems.Count; i++) {
				int r = GetRow (moveItems [i]);
				int c = GetCol (moveItems [i]);
				itemTable [r] [c].position = nextPos [i];
				if (!movedBricks.Contains (moveItems [i]))
					movedBricks.Add (moveItems [i]);
			}
			// In ascending y order, the cell at y - 1 is always empty when a brick moves into it.
			foreach (Transform tr in moveItems) {
				int r = GetRow (tr);
				int c = GetCol (tr);
				levelState [r] [c-1] = levelState [r] [c];
				levelState [r] [c] = 0;
				itemTable [r] [c - 1] = itemTable [r] [c];
				itemTable [r] [c] = null;
			}
			yield return null;
		}

	}
		
	/// <summary>
	/// Rebuilds each brick's position and its "item_x_y_value" name from its indices, which keeps
	/// names in step with the tables.
	/// </summary>
	public void FixTable(){

		float px = -lvlW * 2 / 2;
		float py = 2;
		for (int j = 0; j < lvlH; j++) {
			for (int i = 0; i < lvlW; i++) {
				if (itemTable [i] [j] == null)
					continue;
				itemTable [i] [j].transform.position = new Vector3 (px + 2 * i, py - j, 0);
				itemTable [i] [j].name = "item_" + i + "_" + j + "_" + levelState [i] [j];
			}

		}
	}
		
	/// <summary>
	/// Flood fill over the four neighbours with equal levelState. Each pass walks a snapshot in
	/// tList2 because tList grows during the walk, and it stops when a pass adds nothing. The
	/// result always contains itemFrom.
	/// </summary>
	public List<Transform> GetConnected(Transform itemFrom){
		List<Transform> tList = new List<Transform>();
		List<Transform> tList2 = new List<Transform>();

		tList.Clear ();
		tList2.Clear ();

		int r = GetRow (itemFrom);
		int c = GetCol (itemFrom);
		int oldCnt = 0;

		tList.Add (itemFrom);
		while (tList.Count != oldCnt) {
			oldCnt = tList.Count;
			tList2.Clear ();
			AddLists (tList2, tList);
			foreach (Transform tr in tList2) {
				r = GetRow (tr);
				c = GetCol (tr);
				if (r > 0) {
					if (itemTable [r - 1] [c] != null && levelState [r] [c] == levelState [r - 1] [c] && !tList.Contains (itemTable [r - 1] [c])) {
						tList.Add (itemTable [r - 1] [c]);
					}
				}
				if (c > 0) {
					if (itemTable [r] [c - 1] != null && levelState [r] [c] == levelState [r] [c - 1] && !tList.Contains (itemTable [r] [c - 1])) {
						tList.Add (itemTable [r] [c - 1]);
					}
				}
				if (r < lvlW - 1) {
					if (itemTable [r + 1] [c] != null && levelState [r] [c] == levelState [r + 1] [c] && !tList.Contains (itemTable [r + 1] [c])) {
						tList.Add (itemTable [r + 1] [c]);
					}
				}
				if (c < lvlH - 1) {
					if (itemTable [r] [c + 1] != null && levelState [r] [c] == levelState [r] [c + 1] && !tList.Contains (itemTable [r] [c + 1])) {
						tList.Add (itemTable [r] [c + 1]);
					}
				}
			}

		}

		return tList;
	}
		

		
	public void AddLists(List<Transform> listA, List<Transform> listB){
		foreach (Transform tr in listB) {
			if (!(listA.Contains (tr)) && listB != null) {
				listA.Add (tr);
			}
		}
	}

	/// <summary>
	/// Linear search that returns the first index (x) despite the name, or -1 if the brick is
	/// absent; GetCol returns the second index (y).
	/// </summary>
	public int GetRow(Transform tr){
		for (int i = 0; i < lvlW; i++) {
			for (int j = 0; j < lvlH; j++) {
				if (itemTable [i] [j] == tr) {
					return i;
				}
			}
		}
		return -1;
	}

	public int GetRow(string itemName){
		return int.Parse (itemName.Split ('_') [1]);
	}

	public int GetCol(Transform tr){
		for (int i = 0; i < lvlW; i++) {
			for (int j = 0; j < lvlH; j++) {
				if (itemTable [i] [j] == tr) {
					return j;
				}
			}
		}
		return -1;
	}

	public int GetCol(string itemName){
		return int.Parse (itemName.Split ('_') [2]);
	}

	/// <summary>
	/// Updates the per-stage score, the running total and its label together.
	/// </summary>
	public void ShowUp_Score(int ups){
		score += ups;
		totalScore += ups;
		transform.Find ("txt_score").GetComponent<TextMesh> ().text = totalScore + " points";

	}
			
}
