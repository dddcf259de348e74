/*
 * Runs a bubble-shooter round on a 25 by 25 grid. Colour codes live in levelState and bubble
 * transforms in itemTable, and each grid bubble's name "bubble_row_col_state" is parsed back by
 * GetRow, GetCol and GetState. CreateLevel builds the board from startBubs and loads the first
 * shot. Update aims and launches it. A landing shot reaches InsertBubble, which snaps it into a
 * free neighbouring cell, pops a same-colour group of three or more, drops bubbles cut off from
 * the centre cell, and renames every cell through FixPosition. Misses build up in badShot until
 * ShootFromOut throws five extra bubbles at the board.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	public GameStatus status;
	/// <summary>
	/// Static handle to the running instance, assigned in Start.
	/// </summary>
	public static GameManager use;

	/// <summary>
	/// Per-cell state, indexed [row][col]: 0 is empty, 1 to bubbleTexs.Length-1 is a colour, and 10
	/// marks the centre cell placed from '$'.
	/// </summary>
	public int[][] levelState;
	/// <summary>
	/// Transform of the bubble in each cell, parallel to levelState; destroyed entries compare
	/// equal to null in Unity, so neighbour checks skip them.
	/// </summary>
	public Transform[][] itemTable;
	public int curLevel = 0;
	public float lifeTime;
	public bool testCheck = false;
	public bool canTouch;
	public float hitTime = 0;
	public Ray ray;
	public RaycastHit hit;
	public LayerMask hitLayer;

	/// <summary>
	/// True from mouse press to release while the arrow follows the pointer.
	/// </summary>
	private bool downed = false;

	public GameObject bubblePrefab;
	public Texture2D[] bubbleTexs;

	public GameObject arrowObj, arrowBub;
	public GameObject bubGroup;
	public Collider topCol;

	/// <summary>
	/// Level layout read as [row][col]: '.' leaves the cell empty, '$' places the centre bubble,
	/// and any other character keeps a random colour; there must be lvlH strings of lvlW characters
	/// each.
	/// </summary>
	private string[] startBubs = new string[]
	{
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
		"............******.......",
		"...........*******.......",
		"..........********.......",
		".........*********.......",
		"........**********.......",
		".......*****$*****.......",
		".......**********........",
		".......*********.........",
		".......********..........",
		".......*******...........",
		".......******............",
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
		".........................",
	};
	public int lvlH = 25;
	public int lvlW = 25;

	public int score = 0;
	public int badShot = 0;
	/// <summary>
	/// Bubbles credited to the current shot, popped plus dropped, shown in the score popup.
	/// </summary>
	private int scoreAmount;

	/// <summary>
	/// Cooldown in seconds before the next shot is accepted, counted down in Update.
	/// </summary>
	private float shootframe = 0.2f;
	/// <summary>
	/// Colour index of the bubble that InstantiateBub loads next, shown beforehand in the preview
	/// sprite.
	/// </summary>
	private int nextBall = 1;

	void Start () {
		SetStatus(GameStatus.Start);
		GameManager.use = this;
		bubGroup = GameObject.Find("Bubble_Group");
		topCol.isTrigger = false;
	}

	public void SetStatus(GameStatus st) {
		// Every UIPanel is first moved off screen at x = 1000, then only the panels for the new
		// status are put back at the origin.
		UIPanel[] panels = FindObjectsOfType(typeof(UIPanel)) as UIPanel[];
		foreach (UIPanel panel in panels) {
			panel.transform.localPosition = Vector3.right * 1000;
		}
		status = st;
		switch (st) {
		case GameStatus.Start :
			var start = GameObject.Find("/UI Root/Camera/Anchor/Panel_Start").GetComponent<UIPanel>();
			start.transform.localPosition = Vector3.zero;
			arrowObj.SetActive(false);
			break;
		case GameStatus.Playing :
			var play = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play").GetComponent<UIPanel>();
			play.transform.localPosition = Vector3.zero;
			break;
		// Game over keeps the play panel visible and opens its nested over panel on top, showing
		// the final score.
		case GameStatus.Over :
			play = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play").GetComponent<UIPanel>();
			play.transform.localPosition = Vector3.zero;
			var over = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Panel_Over").GetComponent<UIPanel>();
			over.transform.localPosition = Vector3.zero;
			var scorelabel = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Panel_Over/Label_Score").GetComponent<UILabel>();
			scorelabel.text = " " + score;
			break;
		}
	}

	public void OnClickStart() {
		GameObject g = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Button_instruction");
		if(g) g.SetActive(false);
		StartCoroutine(CreateLevel());
	}
	public void OnClickPlay() {
		SetStatus(GameStatus.Playing);
	}
	public void OnClickReset() {
		SetStatus(GameStatus.Over);
	}

	/// <summary>
	/// Flips the global mute flag and shows whichever of the two sound-button sprites matches it.
	/// </summary>
	public void OnClickSound() {
		AudioStore.mute = !AudioStore.mute;
		var sprOff = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Button_Sound/Back_off").GetComponent<UISprite>();
		var sprOn = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Button_Sound/Back_on").GetComponent<UISprite>();
		sprOff.enabled = AudioStore.mute;
		sprOn.enabled = !AudioStore.mute;
	}

	/// <summary>
	/// Adds sc to the score and refreshes the label; CreateLevel passes -score to reset it to zero.
	/// </summary>
	public void ShowUpScore(int sc) {
		score += sc;
		UILabel scoreLabel = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Label_Score").GetComponent<UILabel>();
		scoreLabel.text = "SCORE:  " + score;
	}

	void OnTriggerEnter(Collider other) {
		if (other.tag == "bubble" && !other.GetComponent<Collider>().isTrigger && other.GetComponent<Rigidbody>() == null)
			print("exit - " + other.name);
	}
	/// <summary>
	/// Touching a bubble with no Rigidbody means a settled grid bubble, since shots carry one until
	/// InsertBubble2 removes it; that ends the game.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		var c = col.contacts[0].otherCollider;
		if (c.tag == "bubble" && c.GetComponent<Rigidbody>() == null) {
			print("flow bubbles - exit by " + c.name);
			OnClickReset();
		}
	}

	void Update () {	// Game Processing
		if (testCheck) {
			StartCoroutine(CreateLevel());
			testCheck = false;
		}
		if (status != GameStatus.Playing) return;	// Game doesn't start

		// Holds the bubble group at the world origin every frame, so its cells stay where
		// RCPosition expects them.
		if (bubGroup.transform.position != Vector3.zero)
			bubGroup.transform.position = Vector3.zero;
		
		if (!canTouch) return;	// Can't shoot now
		// Exactly two children are needed, and the loaded shot is one of them because
		// InstantiateBub parents it to arrowObj.
		if (arrowObj.transform.childCount != 2) return;		// There is not any bubble

		// shoot
		if (shootframe > 0) {
			shootframe -= Time.deltaTime;
			return;
		}

		if (Input.GetMouseButtonDown(0)) downed = true;
		if (downed) {
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer) && arrowObj.transform.childCount == 2) {
				// Turns the arrow only when the pointer is more than 0.1 units to either side of
				// it, so it never points straight along its own vertical.
				if (Mathf.Abs(hit.point.x - arrowObj.transform.position.x) > 0.1f)
					arrowObj.transform.up = (hit.point - arrowObj.transform.position).normalized;
			}
		}
		if (Input.GetMouseButtonUp(0)) {
			downed = false;
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			// A release that misses hitLayer fires nothing, and the loaded bubble stays on the
			// arrow.
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, hitLayer)) {
				arrowBub.transform.parent = null;
				arrowBub.GetComponent<Collider>().enabled = true;
				arrowBub.GetComponent<Rigidbody>().isKinematic = false;
				// Unparenting, enabling the collider and turning off kinematic mode lets physics
				// carry the shot at 30 units per second along its up axis.
				arrowBub.GetComponent<Rigidbody>().velocity = arrowBub.transform.up * 30;
				topCol.isTrigger = true;

				InstantiateBub();	// put one bubble on arrow

				AudioStore.Play("shoot");
				shootframe = 0.2f;
			}
		}
	}

	/// <summary>
	/// Sets the trigger flag on every collider on this object and its children; ShootFromOut turns
	/// it on and off around the incoming bubbles.
	/// </summary>
	public void TriggerCols(bool isTrigger) {
		Collider[] cols = GetComponentsInChildren<Collider>();
		foreach (Collider col in cols) {
			col.isTrigger = isTrigger;
		}
	}

	/// <summary>
	/// Locks input, clears old bubbles, and waits one frame so that Unity's deferred Destroy calls
	/// finish before the arrays are rebuilt.
	/// </summary>
	IEnumerator CreateLevel() {	// level making
		canTouch = false;

		GameObject[] bubbles = GameObject.FindGameObjectsWithTag("bubble");
		foreach (GameObject b in bubbles) Destroy(b);
		if (arrowBub) Destroy(arrowBub);

		levelState = null;
		itemTable = null;

		Camera.main.orthographicSize = 100;
		yield return null;
		levelState = new int[lvlH][];
		for (int i = 0; i < lvlH; i++) {
			levelState[i] = new int[lvlW];
		}
		itemTable = new Transform[lvlH][];
		for (int i = 0; i < lvlH; i++) {
			itemTable[i] = new Transform[lvlW];
		}

		bubGroup.transform.rotation = Quaternion.Euler(Vector3.zero);

		// bubble setting
		for (int i = 0; i < lvlH; i++) {
			for (int j = 0; j < lvlW; j++) {
				// Example: cell (12,12) maps to (0,0); (13,12) to (1,0); (12,13) to (0.5,-1). Each
				// column shifts x by half a unit, which makes a skewed hexagonal layout.
				Vector3 pos = new Vector3(i - (lvlH / 2), lvlW / 2 - j, 0);
				pos -= Vector3.right * 0.5f * (12 - j);

				// instantiate game object
				var go = Instantiate(bubblePrefab, Vector3.zero, Quaternion.identity);
				go.transform.localPosition = pos;
				go.transform.parent = bubGroup.transform;
				// Random.Range with int arguments excludes the upper bound, so t runs from 1 to
				// Length-1 and texture 0 stays reserved for the centre bubble.
				var t = Random.Range(1, bubbleTexs.Length);
				go.GetComponent<Renderer>().material.mainTexture = bubbleTexs[t];

				levelState[i][j] = t;
				itemTable[i][j] = go.transform;
				go.name = "bubble_" + i + "_" + j + "_" + levelState[i][j];

				if (startBubs[i][j] == '.') {
					go.GetComponent<Renderer>().enabled = false;
					go.GetComponent<Collider>().isTrigger = true;
					levelState[i][j] = 0;
					// Empty cells are still created and then destroyed, so itemTable keeps a
					// destroyed reference that later reads as null.
					Destroy(go);
				}
				else if (startBubs[i][j] == '$') {
					go.GetComponent<Renderer>().material.mainTexture = bubbleTexs[0];
					levelState[i][j] = 10;
				}
			}
		}
		arrowObj.SetActive(false);
		InstantiateBub();

		ShowUpScore(-score);
		badShot = 0;
		GameObject[] hits = GameObject.FindGameObjectsWithTag("hitbubble");
		foreach (GameObject h in hits) {
			var sp = h.GetComponent<UISprite>();
			sp.enabled = true;
		}
		arrowObj.SetActive(false);

		yield return null;

		Camera.main.GetComponent<Animation>().Play("start_cam");
		// Shooting stays disabled until the camera animation has had one second.
		yield return new WaitForSeconds(1);

		arrowObj.SetActive(true);
		canTouch = true;
	}

	/// <summary>
	/// Flood fill over cells of the same state as itemFrom. Each pass checks six neighbours of
	/// every collected cell: up, down, left, right, (r-1,c+1) and (r+1,c-1), the two diagonals
	/// nearest in the skewed layout. Passes repeat until one adds nothing. The result always
	/// includes itemFrom.
	/// </summary>
	public List<Transform> GetConnected(Transform itemFrom) {
		List<Transform> conItems = new List<Transform>();
		List<Transform> iter = new List<Transform>();
		conItems.Clear(); iter.Clear();

		int r = GetRow(itemFrom);
		int c = GetCol(itemFrom);
		int N = 0;
		conItems.Add(itemFrom);

		while (conItems.Count != N) {
			N = conItems.Count;

			iter.Clear();
			AddLists(iter, conItems);
			foreach (Transform items in iter) {
				r = GetRow(items.name);
				c = GetCol(items.name);
				
				if (r > 0 && itemTable[r-1][c] != null && levelState[r][c] == levelState[r-1][c] && !conItems.Contains(itemTable[r-1][c]))
					conItems.Add(itemTable[r-1][c]);
				if (c > 0 && itemTable[r][c-1] != null && levelState[r][c] == levelState[r][c-1] && !conItems.Contains(itemTable[r][c-1]))
					conItems.Add(itemTable[r][c-1]);
				if (r < lvlW-1 && itemTable[r+1][c] != null && levelState[r][c] == levelState[r+1][c] && !conItems.Contains(itemTable[r+1][c]))
					conItems.Add(itemTable[r+1][c]);
				if (c < lvlH-1 && itemTable[r][c+1] != null && levelState[r][c] == levelState[r][c+1] && !conItems.Contains(itemTable[r][c+1]))
					conItems.Add(itemTable[r][c+1]);
				if (r > 0 && c < lvlH-1 && itemTable[r-1][c+1] != null && levelState[r][c] == levelState[r-1][c+1] && !conItems.Contains(itemTable[r-1][c+1]))
					conItems.Add(itemTable[r-1][c+1]);
				if (r < lvlW-1 && c > 0 && itemTable[r+1][c-1] != null && levelState[r][c] == levelState[r+1][c-1] && !conItems.Contains(itemTable[r+1][c-1]))
					conItems.Add(itemTable[r+1][c-1]);
			}
		}
		return conItems;
	}

	/// <summary>
	/// Same flood fill as GetConnected, but it follows any non-empty cell, whatever its colour. It
	/// returns an empty list when the start cell is empty.
	/// </summary>
	public List<Transform> GetConnectedBody(Transform itemFrom) {
		List<Transform> conItems = new List<Transform>();
		List<Transform> iter = new List<Transform>();
		conItems.Clear(); iter.Clear();

		int r = GetRow(itemFrom);
		int c = GetCol(itemFrom);
		int N = 0;
		if (levelState[r][c] == 0) return conItems;
		conItems.Add(itemFrom);

		while (conItems.Count != N) {
			N = conItems.Count;

			iter.Clear();
			AddLists(iter, conItems);
			foreach (Transform items in iter) {
				r = GetRow(items);
				c = GetCol(items);
				
				if (r > 0 && itemTable[r-1][c] != null && levelState[r-1][c] != 0 && !conItems.Contains(itemTable[r-1][c]))
					conItems.Add(itemTable[r-1][c]);
				if (c > 0 && itemTable[r][c-1] != null && levelState[r][c-1] != 0 && !conItems.Contains(itemTable[r][c-1]))
					conItems.Add(itemTable[r][c-1]);
				if (r < lvlW-1 && itemTable[r+1][c] != null && levelState[r+1][c] != 0 && !conItems.Contains(itemTable[r+1][c]))
					conItems.Add(itemTable[r+1][c]);
				if (c < lvlH-1 && itemTable[r][c+1] != null && levelState[r][c+1] != 0 && !conItems.Contains(itemTable[r][c+1]))
					conItems.Add(itemTable[r][c+1]);
				if (r > 0 && c < lvlH-1 && itemTable[r-1][c+1] != null && levelState[r-1][c+1] != 0 && !conItems.Contains(itemTable[r-1][c+1]))
					conItems.Add(itemTable[r-1][c+1]);
				if (r < lvlW-1 && c > 0 && itemTable[r+1][c-1] != null && levelState[r+1][c-1] != 0 && !conItems.Contains(itemTable[r+1][c-1]))
					conItems.Add(itemTable[r+1][c-1]);
			}
		}
		return conItems;
	}

	/// <summary>
	/// Loads a new shot on the arrow as a kinematic body with its collider off, so it does not
	/// collide until Update launches it.
	/// </summary>
	public void InstantiateBub() {
		arrowBub = Instantiate(bubblePrefab, arrowObj.transform.position, arrowObj.transform.rotation);
		arrowBub.GetComponent<Collider>().enabled = false;
		arrowBub.AddComponent<Bubble>();
		arrowBub.AddComponent<Rigidbody>();
		arrowBub.GetComponent<Rigidbody>().useGravity = false;
		arrowBub.GetComponent<Rigidbody>().isKinematic = true;
		// Freezing Z position keeps the shot moving in the board's x-y plane.
		arrowBub.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		// The colour chosen on the previous call is used now, and a new one is picked for the
		// preview.
		int t = nextBall;
		arrowBub.GetComponent<Renderer>().material.mainTexture = bubbleTexs[t];
		arrowBub.name = "shoot_s_s_" + t;
		arrowBub.transform.parent = arrowObj.transform;

		nextBall = Random.Range(1, bubbleTexs.Length);
		GameObject[] prevs = GameObject.FindGameObjectsWithTag("prevbubble");
		foreach (GameObject b in prevs) {
			var sp = b.GetComponent<UISprite>();
			sp.enabled = false;
		}
		var nextSp = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Sprite_top/Ball_" + nextBall).GetComponent<UISprite>();
		nextSp.enabled = true;
	}

	/// <summary>
	/// Returns the smallest distance from pos to any point in pList, or Infinity when the list is
	/// empty.
	/// </summary>
	public float GetMinDistofList(List<Vector3> pList, Vector3 pos) {
		float dist = Mathf.Infinity;
		for (int i=0;i<pList.Count;i++) {
			if ((pos - pList[i]).magnitude < dist)
				dist = (pos - pList[i]).magnitude;
		}
		return dist;
	}

	/// <summary>
	/// Penalty sequence started by PlusBadShot: input stops, and five bubbles are launched at the
	/// group from random points.
	/// </summary>
	IEnumerator ShootFromOut() {	// user made too many errors
		TriggerCols(true);	// only trigger on, collider ignores the intersection.
		canTouch = false;

		yield return null;
		List<Vector3> posList = new List<Vector3>();
		int cnt = 5;	// total flowed bubble amount
		while (cnt > 0) {
			// Random.Range(15,20) gives 15 to 19 on each axis, with a random sign, so each bubble
			// starts in one of four corner areas.
			Vector3 pos = new Vector3(Random.Range(15,20)*Mathf.Sign(Random.value-0.5f), Random.Range(15,20)*Mathf.Sign(Random.value-0.5f), 0);	// random point
			if (posList.Count == 0)
				posList.Add(pos);
			else {
				while (GetMinDistofList(posList, pos) < 3) {	// distance of between two bubbles must not be less than 3.
					pos = new Vector3(Random.Range(15,20)*Mathf.Sign(Random.value-0.5f), Random.Range(15,20)*Mathf.Sign(Random.value-0.5f), 0);
					yield return null;
				}
				posList.Add(pos);
			}

			var go = Instantiate(bubblePrefab, pos, Quaternion.identity);
			go.AddComponent<Bubble>();
			go.AddComponent<Rigidbody>();
			go.GetComponent<Rigidbody>().useGravity = false;
			go.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
			var t = Random.Range(1, bubbleTexs.Length);
			go.GetComponent<Renderer>().material.mainTexture = bubbleTexs[t];
			go.name = "shoot_s_s_" + t;
			go.transform.up = (bubGroup.transform.position - pos).normalized;
			go.GetComponent<Rigidbody>().velocity = go.transform.up * 15;
			yield return new WaitForSeconds(0.1f);
			cnt--;
		}
		AudioStore.Play("fromout");
		float delay = 0;
		// PlusBadShot set badShot to -5, and each bubble that settles in InsertBubble2 adds one.
		// The wait ends when it reaches 0 or after 2 seconds, whichever comes first.
		while (badShot < 0) {	// while all flowed bubble weren't consumed
			yield return null;
			delay += Time.deltaTime;
			if (delay > 2) {
				badShot = 0;
				break;
			}
		}
		TriggerCols(false);
		canTouch = true;
	}

	private Vector3 RCPosition(int i, int j) {
		Vector3 pos = new Vector3(i - (lvlH / 2), lvlW / 2 - j, 0);
		pos -= Vector3.right * 0.5f * (12 - j);
		return pos;
	}

	/// <summary>
	/// Candidate cells are the empty ones among the hit bubble's six neighbours, the same set
	/// GetConnected walks. (r-1,c-1) and (r+1,c+1) are skipped as they are farther apart in the
	/// skewed layout. The candidate nearest the shot's current world position gets the bubble.
	/// </summary>
	IEnumerator InsertBubble2 (Transform hitBub, Transform shotBub, Vector3 hitPos) {
		int r = GetRow(hitBub);
		int c = GetCol(hitBub);
		int s = GetState(shotBub.name);
		Vector3 pos = shotBub.position;	// current shot position

		List<BubbleInfo> pList = new List<BubbleInfo>();
		for (int i = r - 1; i <= r + 1; i++) {
			for (int j = c - 1; j <= c + 1; j++) {
				if (i < 0 || j < 0 || i > lvlW-1 || j > lvlH-1) continue;
				if (i == r && j == c) continue;
				if (i == r-1 && j == c-1) continue;
				if (i == r+1 && j == c+1) continue;
				if (levelState[i][j] != 0) continue;
				// Cell positions are taken into world space through the group's rotation and
				// position, so they compare directly with the shot's position.
				BubbleInfo tmp = new BubbleInfo(i, j, 0, bubGroup.transform.rotation * RCPosition (i, j) + bubGroup.transform.position);
				pList.Add(tmp);
			}
		}
		float dist = Mathf.Infinity;
		int n = 0;
		for (int i = 0; i < pList.Count; i++) {
			if ((pos - pList[i].pos).magnitude < dist) {
				dist = (pos - pList[i].pos).magnitude;
				n = i;
			}
		}
		shotBub.position = pList[n].pos;
		shotBub.parent = bubGroup.transform;
		r = pList[n].r;
		c = pList[n].c;
		levelState[r][c] = GetState(shotBub.name);
		itemTable[r][c] = shotBub;
		itemTable[r][c].name = "bubble_" + r + "_" + c + "_" + levelState[r][c];
		// Removing the Rigidbody and Bubble components makes the shot a fixed grid bubble, which
		// OnCollisionEnter then treats as part of the board.
		Destroy(shotBub.GetComponent<Rigidbody>());
		Destroy(shotBub.GetComponent<Bubble>());

		yield return null;

		List<Transform> conBubs = new List<Transform>();
		AddLists(conBubs, GetConnected(itemTable[r][c]));
		// During the penalty sequence each settling bubble counts down the negative badShot before
		// any match is checked.
		if (badShot < 0) badShot += 1;
		// A group of fewer than three, including the new bubble, counts as a miss, and nothing is
		// popped.
		if (conBubs.Count < 3) {
			PlusBadShot();
			yield break;
		}
		scoreAmount = 0;
		AudioStore.Play("score");
		
		foreach (Transform t in conBubs) {
			DelBub(t);
			ShowUpScore(1);
		}
		scoreAmount = conBubs.Count;
		// Position is read after DelBub has been called; this works because Unity destroys objects
		// only at the end of the frame.
		Vector3 posPopup = conBubs[0].position;
		
		yield return null;

		// After one more frame the popped objects are gone, so bubbles no longer linked to the
		// centre cell can be found and dropped.
		ClearSepareated();
		if (scoreAmount > 0)
			ShowPopupScore(scoreAmount, posPopup);
			
		FixPosition();
		System.GC.Collect();
	}

	/// <summary>
	/// Shows a count popup at the bubble position scaled by 20 in the play panel's local space.
	/// Popped counts above three also add a banner: for example, 4 or 5 gives banner1, 6 to 8
	/// banner2, and 9 or more banner3.
	/// </summary>
	void ShowPopupScore(int amount, Vector3 v) {
		var go = Instantiate(Resources.Load("PopupText/hit")) as GameObject;

		go.transform.parent = GameObject.Find("Panel_Play").transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = v * 20;

		go.transform.GetChild(0).GetComponent<UILabel>().text = "" + amount;
		Destroy(go, 1);

		var s = string.Empty;
		if (amount > 3 && amount <= 5)
			s = "PopupText/banner1";
		else if (amount > 5 && amount <= 8)
			s = "PopupText/banner2";
		else if (amount > 8)
			s = "PopupText/banner3";
		else 
			return;
		
		go = Instantiate(Resources.Load(s)) as GameObject;
		go.transform.parent = GameObject.Find("Panel_Play").transform;
		go.transform.localScale = new Vector3(0.5f, 0.4f, 0);
		Destroy(go, 3);
	}

	public void InsertBubble(Transform hitBub, Transform shotBub, Vector3 hitPos) {
		StartCoroutine(InsertBubble2(hitBub, shotBub, hitPos));
	}

	/// <summary>
	/// Only counts misses while badShot is not negative. The sixth miss hides Hit_6, then resets
	/// the counter to -5, starts the penalty sequence and shows all hit sprites again.
	/// </summary>
	public void PlusBadShot() {
		if (badShot >= 0) {
			badShot++;
			var sp = GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/Sprite_bottom/Hit_" + badShot).GetComponent<UISprite>();
			sp.enabled = false;
		}
		if (badShot > 5) {
			badShot = -5;
			StartCoroutine(ShootFromOut());
			GameObject[] hits = GameObject.FindGameObjectsWithTag("hitbubble");
			foreach (GameObject h in hits) {
				var sp = h.GetComponent<UISprite>();
				sp.enabled = true;
			}
		}
	}

	private void ClearSepareated () {
		List<Transform> nBubs = new List<Transform>();
		nBubs.Clear();
		// Cell [12][12] is where the '$' in startBubs places the centre bubble, so connection to
		// it decides what stays on the board.
		AddLists(nBubs, GetConnectedBody(itemTable[12][12]));	// bubbles which are connected to itemTable[12][12] by row and col
		int n = 0;
		for (int i=0;i<lvlW;i++) {
			for (int j=0;j<lvlH;j++) {
				if (levelState[i][j] == 0) continue;	// don't find a bubble
				if (itemTable[i][j].GetComponent<Collider>().isTrigger) continue;	// it was created just now
				if (!nBubs.Contains(itemTable[i][j])) {	// it is a separate bubble and don't contain grouping
					DelBub(itemTable[i][j]);
					ShowUpScore(1);
					scoreAmount += 1;
				}
			}
		}
		
		// A count of 1 means only the centre bubble is left, and this opens the game-over screen.
		if (nBubs.Count == 1 && badShot >= 0) {	// user is not complete a game
			OnClickReset();
		}
		nBubs = null;
	}

	/// <summary>
	/// The texture index is taken from the state argument even when it is 0, in which case the
	/// stored state is left unchanged.
	/// </summary>
	public void AddBub(Transform bub, int state = 0) {
		int r = GetRow(bub);
		int c = GetCol(bub);
		if (state != 0) levelState[r][c] = state;
		itemTable[r][c].GetComponent<Renderer>().enabled = true;
		itemTable[r][c].GetComponent<Renderer>().material.mainTexture = bubbleTexs[state];
		itemTable[r][c].GetComponent<Collider>().isTrigger = false;
	}

	/// <summary>
	/// The name and position are read after Destroy because the object lives until the end of the
	/// frame. A particle prefab picked by the bubble's state is spawned for one second.
	/// </summary>
	public void DelBub(Transform bub) {
		int r = GetRow(bub);
		int c = GetCol(bub);
		Destroy(bub.gameObject);
		levelState[r][c] = 0;
		var go = Instantiate(Resources.Load("PopupText/Particle" + GetState(bub.name))) as GameObject;
		go.transform.position = bub.position;
		Destroy(go, 1);
	}

	/// <summary>
	/// Snaps every cell back to its layout position and rewrites its name, keeping the row, column
	/// and state in the name in step with the arrays.
	/// </summary>
	public void FixPosition() {
		for (int i = 0; i < lvlH; i++) {
			for (int j = 0; j < lvlW; j++) {
				if (itemTable[i][j] == null) continue;
				Vector3 pos = new Vector3(i - (lvlH / 2), lvlW / 2 - j, 0);
				pos -= Vector3.right * 0.5f * (12 - j);
				itemTable[i][j].localPosition = pos;
				itemTable[i][j].name = "bubble_" + i + "_" + j + "_" + levelState[i][j];
			}
		}
	}

	public int GetRow(Transform tr) { return GetRow(tr.name); }
	/// <summary>
	/// Names are split on '_', with the row at index 1, the column at index 2 and the state at
	/// index 3. A shot named "shoot_s_s_t" therefore only works with GetState.
	/// </summary>
	public int GetRow(string itemName) { return int.Parse(itemName.Split('_')[1]); }
	public int GetCol(Transform tr) { return GetCol(tr.name); }
	public int GetCol(string itemName) { return int.Parse(itemName.Split('_')[2]); }
	public int GetState(string itemName) { return int.Parse(itemName.Split('_')[3]); }
	/// <summary>
	/// Appends each item of listB not already in listA, so repeated merges never add duplicates.
	/// </summary>
	public void AddLists(List<Transform> listA, List<Transform> listB) {
		foreach (Transform itm in listB) {
			if (!listA.Contains(itm) && listB != null)
				listA.Add(itm);
		}
	}
}
