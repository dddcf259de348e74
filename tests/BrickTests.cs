/*
 * Drives BrickMatch, a column game of 10 columns by 32 cells, in which the player lifts the run of
 * like bricks at a column's end and drops it on another column. Scene builds the host world: an
 * AudioStore whose clips are named after the sounds, a camera, ten wall columns on layer 8, the
 * prefabs, and the BrickMatch with its UI children. It then runs one frame. Board replaces
 * whatever the stage made with a known layout. Over and Drop move the pointer across the walls,
 * and GrabItem picks up or puts down. Assertions read levelState, itemTable, positions, UI text
 * and the sound names played.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BrickTests : SceneTest
{
	/// <summary>
	/// Set by Scene. Every helper and test reads the game through it.
	/// </summary>
	BrickMatch bm;
	/// <summary>
	/// The AudioStore's source. Played returns the names of the clips sent to it.
	/// </summary>
	AudioSource sound;

	/// <summary>
	/// Builds a two-high quest with three brick kinds. The default point of 99999 is out of reach,
	/// so no level ends unless a test lowers it. The default width of 10 fills every column.
	/// </summary>
	static Quest Q(int point = 99999, int wid = 10, float bombRate = 0, float stoneRate = 0)
	{
		return new Quest { wid = wid, hei = 2, itemCnt = 3, point = point, lifeTime = 4, bombRate = bombRate, stoneRate = stoneRate };
	}

	static GameObject Child(GameObject parent, string name, bool text = false)
	{
		var go = new GameObject(name);
		go.transform.parent = parent.transform;
		if (text) go.AddComponent<TextMesh>();
		return go;
	}

	// The host's scene: an AudioStore that starts before BrickMatch, camera, walls, prefabs; one frame run.
	void Scene(params Quest[] quests)
	{
		// These statics outlive a test, so a used or muted store from before would change what is
		// played.
		AudioStore.use = null; AudioStore.mute = false;
		var store = new GameObject("AudioStore").AddComponent<AudioStore>();
		// Each clip carries its sound's name, so the played list reads as sound names.
		foreach (var n in "zigzig down up bomb crash stone winopen1 bonus gameover levelclear levelblock levelclear2".Split(' '))
			store.store.Add(new AudioPack { name = n, clip = new AudioClip { name = n } });
		sound = store.GetComponent<AudioSource>();
		var cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>().orthographicSize = 10;
		cam.AddComponent<AudioSource>();
		cam.transform.position = new Vector3(0, 0, -10);
		Child(new GameObject("Anim_Level"), "txt_level", true);
		for (int c = 0; c < 10; c++)
		{
			var w = new GameObject("wall_x_" + c) { tag = "wall", layer = 8 };
			w.AddComponent<Renderer>();
			w.AddComponent<Collider>();
			// Wall c sits at x = -10 + 2c: column 0 at -10, column 5 at 0, column 9 at 8. These
			// are the x values the character and bricks take.
			w.transform.position = new Vector3(-10 + 2 * c, 0, 0);
			// With orthographic size 10 the view is 20 units high, so a 40-high wall lies under
			// the pointer at any screen height.
			w.transform.localScale = new Vector3(1, 40, 1);
		}
		var brick = Host.Prefab("brick");
		brick.tag = "brick";
		brick.AddComponent<Renderer>();
		var score = Host.Prefab("score");
		Child(score, "txt_0", true); Child(score, "txt_1", true);
		var timer = new GameObject("objTimer");
		timer.AddComponent<Animation>();
		bm = Host.Make<BrickMatch>("BrickMatch", b =>
		{
			b.levelInfo = quests; b.brickPrefab = brick; b.scorePrefab = score; b.objTimer = timer;
			// The wall prefab is tagged "lastWall", which is how K4 counts the bonus blocks.
			b.sparksPrefab = Host.Prefab("sparks"); b.wallPrefab = Host.Prefab("wall"); b.wallPrefab.tag = "lastWall";
			b.character = new GameObject("character").transform; b.rayObj = new GameObject("rayObj").transform;
			// The mask matches layer 8, the layer the walls were put on.
			b.wallLayer = 1 << 8;
			b.hitItems = new List<Transform>(); b.moveItems = new List<Transform>(); b.movedBricks = new List<Transform>();
			// These children are found by path in the tests: "_NextLevel/txt_level", "_GameOver"
			// and "txt_score".
			Child(Child(b.gameObject, "_NextLevel"), "txt_level", true);
			Child(b.gameObject, "_GameOver"); Child(b.gameObject, "txt_score", true);
		});
		Host.Frame();
	}

	// A known board, as MakeStage leaves it: one string per column from cell 0, a hex digit per state.
	void Board(params string[] cols)
	{
		bm.lvlW = 10; bm.lvlH = 32; bm.canTouch = bm.enabled = true;
		bm.levelState = new int[10][]; bm.itemTable = new Transform[10][];
		for (int x = 0; x < 10; x++)
		{
			string s = x < cols.Length && cols[x] != null ? cols[x] : "";
			bm.levelState[x] = new int[32]; bm.itemTable[x] = new Transform[32];
			for (int y = 0; y < s.Length; y++)
			{
				// Hex digits let the states 10 and 11 fit one character. K1 shows a bomb rate of 1
				// makes every cell 10 and a stone rate of 1 makes every cell 11, so "a" is a bomb
				// and "b" a stone.
				bm.levelState[x][y] = System.Convert.ToInt32(s.Substring(y, 1), 16);
				bm.itemTable[x][y] = Object.Instantiate(bm.brickPrefab).transform;
			}
		}
		bm.FixTable();
	}

	// The pointer over a column's wall for one frame.
	void Over(int col) { Host.Mouse(100 + 60 * col, 300); Host.Frame(); }
	void Drop(int from, int to) { Over(from); bm.GrabItem(); Over(to); bm.GrabItem(); }
	GameObject Find(string path) { return bm.transform.Find(path).gameObject; }
	string Text(string path) { return Find(path).GetComponent<TextMesh>().text; }
	List<string> Played() { return Host.Played(sound); }
	/// <summary>
	/// Counts the column's occupied cells, whatever their kind.
	/// </summary>
	int Bricks(int col) { return bm.levelState[col].Count(s => s != 0); }

	[Theory]
	[InlineData(0, 0, 1, 3)]
	[InlineData(1, 0, 10, 10)]
	[InlineData(0, 1, 11, 11)]
	public void K1_StartMatchBuildsTheStage(float bombRate, float stoneRate, int lo, int hi)
	{
		// Four columns by two rows gives 8 bricks. Rates of 1 force every brick to the bomb or
		// stone state, and otherwise the kinds run from 1 to itemCnt.
		Scene(Q(wid: 4, bombRate: bombRate, stoneRate: stoneRate));
		bm.StartMatch();
		Host.Frame();
		Assert.True(Find("_NextLevel").activeSelf);
		Assert.Equal("LEVEL 1", Text("_NextLevel/txt_level"));
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		// The "LEVEL 1" card stays up for a time and is gone three seconds later.
		Host.Run(3);
		Assert.False(Find("_NextLevel").activeSelf);
		Assert.Equal(8, GameObject.FindGameObjectsWithTag("brick").Length);
		Assert.All(bm.levelState.Take(4), c => Assert.All(c.Take(2), s => Assert.InRange(s, lo, hi)));
		Assert.Equal(8, bm.levelState.Sum(c => c.Count(s => s != 0)));
		Assert.Equal(new Vector3(2, 1, 0), bm.itemTable[3][1].position); // 4 wide: x from -4
		Assert.Equal("anim_timer", Host.Playing(bm.objTimer.GetComponent<Animation>()));
		Assert.Equal(0.5f, bm.objTimer.GetComponent<Animation>()["anim_timer"].speed);
		Assert.True(bm.canTouch && bm.character.gameObject.activeSelf);
		Assert.Equal(new[] { "zigzig", "winopen1", "zigzig", "bonus" }, Played());
	}

	[Fact]
	public void K2_PointerMovesGrabLiftsTheRunAndDropsIt()
	{
		Scene(Q()); Board("", "21", "311", "", "", "", "2");
		Over(2);
		// The pointer over column 2 puts the character on that wall's x of -6, and only that
		// wall's renderer is shown.
		Assert.Equal(-6, bm.character.position.x);
		Assert.True(GameObject.Find("wall_x_2").GetComponent<Renderer>().enabled);
		Assert.False(GameObject.Find("wall_x_0").GetComponent<Renderer>().enabled);
		bm.GrabItem();
		// Column 2 is 3,1,1. The two 1s at its end are lifted and the 3 stays.
		Assert.Equal(2, bm.hitItems.Count);
		Assert.Equal(1, Bricks(2));
		Assert.Equal(2, Bricks(1)); // its joined 1 in column 1 stays
		Over(6);
		Assert.Equal(2, bm.character.position.x);
		Assert.Equal(new Vector3(2, -11, 0), bm.hitItems[1].position);
		bm.GrabItem();
		// Dropped on column 6, the two 1s go on after its 2.
		Assert.Equal(new[] { 2, 1, 1, 0 }, bm.levelState[6].Take(4));
		Assert.Equal(new Vector3(2, 0, 0), bm.itemTable[6][2].position);
		Assert.Equal(new[] { "zigzig", "down", "up" }, Played());
		bm.rayObj.position = new Vector3(-8, 0, 0);
		// From -8, two moves left stop at the left end, so one move right comes back to -8. At 8 a
		// move right is held at the right end.
		bm.MoveDir(false); bm.MoveDir(false); bm.MoveDir(true);
		Assert.Equal(-8, bm.rayObj.position.x);
		bm.rayObj.position = new Vector3(8, 0, 0);
		bm.MoveDir(true);
		Assert.Equal(8, bm.rayObj.position.x);
	}

	[Fact]
	public void K3_AddRowPushesColumnsDownAndAddsARow()
	{
		Scene(Q()); Board("12", "", "", "", "", "3");
		// Every column moves one cell down and gets a new brick of kind 1 to 3 at cell 0. The 10
		// new bricks plus the 3 already there make 13.
		bm.AddRow();
		Assert.Equal(new[] { 1, 2 }, bm.levelState[0].Skip(1).Take(2));
		Assert.Equal(3, bm.levelState[5][1]);
		Assert.All(bm.levelState, c => Assert.InRange(c[0], 1, 3));
		Assert.Equal(new Vector3(-10, 0, 0), bm.itemTable[0][2].position);
		Assert.Equal(13, GameObject.FindGameObjectsWithTag("brick").Length);
	}

	// Past cell 14 in any column, or the player's column (0) left under 3 free cells.
	[Theory]
	[InlineData(7, 15)]
	[InlineData(0, 13)]
	public void PushedTooDeepEndsTheGame(int col, int bricks)
	{
		var cols = new string[10];
		cols[col] = new string('1', bricks);
		Scene(Q()); Board(cols);
		Over(0);
		// The push happens first; the grab after a frame is where the game-over shows.
		bm.AddRow();
		Host.Frame();
		bm.GrabItem();
		Assert.True(Find("_GameOver").activeSelf);
		// Game over clears the whole board and the brick objects, and hides the player.
		Assert.Null(bm.levelState);
		Assert.Empty(GameObject.FindGameObjectsWithTag("brick"));
		Assert.False(bm.enabled || bm.character.gameObject.activeSelf);
		Assert.True(Camera.main.GetComponent<AudioSource>().mute);
		Assert.Contains("gameover", Played());
	}

	[Fact]
	public void K4_ScorePastPointPlacesBonusBlocksAndStartsNextLevel()
	{
		Scene(Q(300), Q()); Board("111", "", "", "", "", "31");
		// The end 1 of column 5 joins the three 1s of column 0, giving four. That clear of 400
		// reaches the first quest's 300.
		Drop(5, 0);
		Host.Run(4.5f);
		// Column 5 keeps cell 0: one block for each of cells 15..1.
		Assert.Equal(15, GameObject.FindGameObjectsWithTag("lastWall").Length);
		// The 400 from the clear plus 500 for each of the 15 blocks.
		Assert.Equal(400 + 15 * 500, bm.totalScore);
		Assert.Equal(15, Played().Count(n => n == "levelblock"));
		// The blocks are gone once the next level opens.
		Host.Run(1.5f);
		Assert.Contains("levelclear2", Played());
		Assert.Empty(GameObject.FindGameObjectsWithTag("lastWall"));
		Assert.Equal("LEVEL 2", Text("_NextLevel/txt_level"));
	}

	[Fact]
	public void GrabWaitsWhileBricksFall()
	{
		// Column 0's 1 at cell 0 joins the dropped 1 through column 1; its 2 falls into the gap.
		Scene(Q()); Board("12", "111", "", "", "", "31");
		Drop(5, 0);
		Host.Frame();
		// Bricks are still falling after the clear, so this grab takes nothing.
		bm.GrabItem();
		Host.Run(1);
		Assert.Null(bm.hitItem);
		Assert.Equal(new[] { 2, 0 }, bm.levelState[0].Take(2));
	}

	[Fact]
	public void LastLevelClearReloadsTheLevel()
	{
		string loaded = null;
		Scene(Q(300)); Board("111", "", "", "", "", "31");
		Host.Levels("Main");
		// Records the name of the next scene loaded.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += (s, m) => loaded = s.name;
		Drop(5, 0);
		Host.Run(1);
		Assert.Equal("Main", loaded);
		// With no second quest, clearing reloads "Main". The reload destroys bm, and no bonus
		// blocks are placed.
		Assert.True(bm == null);
		Assert.DoesNotContain("levelblock", Played());
	}

	// From column 0 to 5 every column on the way needs 3 free cells and one more than the lifted run.
	[Theory]
	[InlineData(5, 14, 1, false)]
	[InlineData(5, 13, 3, false)]
	[InlineData(3, 14, 1, false)]
	[InlineData(3, 13, 3, false)]
	[InlineData(3, 13, 2, true)]
	public void MoveNeedsRoomOnEveryColumnPassed(int col, int bricks, int held, bool moves)
	{
		var cols = new string[10];
		cols[0] = "2" + new string('1', held);
		cols[col] = new string('3', bricks);
		Scene(Q()); Board(cols);
		Over(0);
		bm.GrabItem();
		Over(5);
		// The character reaches wall 5 at x 0 only if the move is allowed. A refused move leaves
		// it on wall 0 at -10.
		Assert.Equal(moves ? 0 : -10, bm.character.position.x);
	}

	[Fact]
	public void GrabLiftsOnlyTheUnbrokenRunOfItsColumn()
	{
		// Column 2's cell 0 joins its end brick only through column 3.
		Scene(Q()); Board("", "", "121", "111");
		Over(2);
		bm.GrabItem();
		Assert.Single(bm.hitItems);
		// Only the end 1 is lifted. Cell 0's 1 stays, because its only join to that brick runs
		// through column 3, not through the column.
		Assert.Equal(new[] { 1, 2, 0 }, bm.levelState[2].Take(3));
	}

	[Fact]
	public void StoneCannotBeGrabbed()
	{
		Scene(Q()); Board("1b");
		Over(0);
		// The stone at the end cannot be lifted. It plays "stone", and both cells stay.
		bm.GrabItem();
		Assert.Null(bm.hitItem);
		Assert.Equal(2, Bricks(0));
		Assert.Equal(new[] { "zigzig", "stone" }, Played());
	}

	[Theory]
	[InlineData("11", 3, 0)]
	[InlineData("111", 0, 400)]
	public void OnlyFourJoinedClear(string col, int left, int score)
	{
		// Dropping one 1 makes three or four joined. Only four clear, and they score 4 × 100.
		Scene(Q()); Board(col, "", "", "", "", "31");
		Drop(5, 0);
		Host.Run(1);
		Assert.Equal(left, Bricks(0));
		Assert.Equal(score, bm.score);
		Assert.Equal(score > 0, Played().Contains("crash"));
	}

	[Fact]
	public void BricksFallAfterAClearAndChainAtHigherCombo()
	{
		// Clearing the 1s lets column 1's 2 rise to cell 0, joining the three 2s beside it.
		Scene(Q()); Board("11", "12", "2", "2", "2", "31");
		Drop(5, 0);
		Host.Run(1);
		// The four 1s score 100 each. The four 2s then join in a second clear worth 200 each, with
		// the combo at 2.
		Assert.Equal(4 * 100 + 4 * 200, bm.score);
		Assert.Equal(2, bm.combo);
		Assert.Equal(0, Enumerable.Range(0, 5).Sum(Bricks));
		Assert.Equal("1200 points", Text("txt_score"));
	}

	[Fact]
	public void DroppedBombClearsItsColumn()
	{
		// The bomb at the end of column 5 is dropped on column 0. It clears that column's three
		// bricks with itself, scoring 4 × 100, and leaves column 1's 2 in place.
		Scene(Q()); Board("123", "2", "", "", "", "3a");
		Drop(5, 0);
		Host.Frame();
		Assert.Equal(0, Bricks(0));
		Assert.Equal(1, Bricks(1));
		Assert.Equal(400, bm.score);
		Assert.Contains("bomb", Played());
		Assert.Equal("4 x 100", GameObject.Find("score(Clone)").transform.Find("txt_1").GetComponent<TextMesh>().text);
	}
}
