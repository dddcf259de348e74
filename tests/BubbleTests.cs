/*
 * Drives the bubble-shooter GameManager on a 25 × 25 grid. The anchor sits at [12][12] with state
 * 10, and each bubble's name ends in its colour. BubbleScene.Build makes the scene and Ready plays
 * through the start screens. Board reduces the stage to a known handful of bubbles. Land fakes a
 * shot: it launches the loaded bubble, moves it, and hands it a collision. Assertions read
 * levelState through Occupied, the score labels, the indicator sprites and the sound names.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BubbleTests : SceneTest
{
	GameManager gm;
	AudioStore audio;

	void Build()
	{
		// The store's statics outlive a test, so a mute left from B6 would silence later sounds.
		AudioStore.use = null;
		AudioStore.mute = false;
		(gm, audio) = BubbleScene.Build();
		Host.Frame();
	}

	/// <summary>Built, Play and Start clicked, the camera's second waited out.</summary>
	void Ready()
	{
		Build();
		gm.SendMessage("OnClickPlay");
		gm.SendMessage("OnClickStart");
		// A start takes one second before touch is allowed (see B1), and 1.3 s waits that out.
		Host.Run(1.3f);
	}

	Transform Ui(string path) { return GameObject.Find("/UI Root/Camera/Anchor/Panel_Play/" + path).transform; }
	bool Shown(string path) { return Ui(path).GetComponent<UISprite>().enabled; }
	/// <summary>
	/// The loaded bubble's state, which GetState reads from its name.
	/// </summary>
	int Loaded { get { return gm.GetState(gm.arrowBub.name); } }
	string Occupied()
	{
		// Lists the occupied cells as "row,col" in row-then-column order, so the anchor shows as
		// "12,12".
		return string.Join(" ", from r in Enumerable.Range(0, 25) from c in Enumerable.Range(0, 25) where gm.levelState[r][c] != 0 select r + "," + c);
	}

	/// <summary>A known board: the anchor and the cells given (row, col, state); the rest is destroyed.</summary>
	void Board(params (int r, int c, int s)[] cells)
	{
		for (int r = 0; r < 25; r++)
			for (int c = 0; c < 25; c++)
			{
				// Empty cells and the anchor are skipped. Board can only keep or recolour bubbles
				// the stage made, never add new ones.
				if (gm.levelState[r][c] == 0 || gm.levelState[r][c] == 10) continue;
				// A cell that is not listed gets the default tuple, whose state is 0, so its
				// bubble is destroyed.
				int s = cells.FirstOrDefault(k => k.r == r && k.c == c).s;
				if (s == 0) Object.Destroy(gm.itemTable[r][c].gameObject);
				else gm.itemTable[r][c].name = "bubble_" + r + "_" + c + "_" + s;
				gm.levelState[r][c] = s;
			}
		// Destroy takes effect at the end of the frame, so this frame removes the dropped bubbles
		// before the test goes on.
		Host.Frame();
	}

	/// <summary>Shoots the loaded bubble, moves it to (x, y) as physics would and lets it touch cell (r, c).</summary>
	GameObject Land(float x, float y, int r, int c)
	{
		// Waits 0.25 s before the press that fires the shot.
		Host.Run(0.25f);
		var shot = gm.arrowBub;
		Host.MouseDown(430, 400);
		Host.MouseUp(430, 400);
		Host.Frame();
		shot.transform.position = new Vector3(x, y, 0);
		var hit = gm.itemTable[r][c].GetComponent<Collider>();
		// The contact point lies halfway between the two centres.
		var contact = Host.Contact((shot.transform.position + hit.transform.position) / 2, shot.GetComponent<Collider>(), hit);
		shot.SendMessage("OnCollisionEnter", Host.Collision(hit.gameObject, shot.GetComponent<Rigidbody>().velocity, contact));
		Host.Run(0.1f);
		return shot;
	}

	[Fact]
	public void B1_StartBuildsTheBoardAndAfterTheCameraLetsThePlayerShoot()
	{
		Build();
		Assert.Equal(Vector3.zero, GameObject.Find("Panel_Start").transform.localPosition);
		gm.SendMessage("OnClickPlay");
		Assert.Equal(Vector3.zero, GameObject.Find("Panel_Play").transform.localPosition);
		// Non-zero values show that Start resets the score and the miss count.
		gm.score = 7;
		gm.badShot = 2;
		gm.SendMessage("OnClickStart");
		Host.Run(0.1f);
		// The stage makes 91 bubbles, and one of them is the anchor of state 10.
		Assert.Equal(91, GameObject.Find("Bubble_Group").transform.childCount);
		Assert.Equal(10, gm.levelState[12][12]);
		Assert.Equal(gm.arrowObj.transform, gm.arrowBub.transform.parent);
		Assert.Single(GameObject.FindGameObjectsWithTag("prevbubble"), b => b.GetComponent<UISprite>().enabled);
		Assert.Equal("SCORE:  0", Ui("Label_Score").GetComponent<UILabel>().text);
		Assert.Equal(0, gm.badShot);
		// Touch is held off until the camera animation, started about a second in, has run.
		Assert.False(gm.canTouch);
		Host.Run(1f);
		Assert.Equal("start_cam", Host.Playing(Camera.main.GetComponent<Animation>()));
		Assert.True(gm.canTouch && gm.arrowObj.activeSelf);
	}

	[Fact]
	public void B2_AimTurnsTheArrowAndReleaseLaunchesTheBubble()
	{
		Ready();
		Host.Run(0.25f);
		var shot = gm.arrowBub;
		Host.MouseDown(430, 330);	// 30 px right and up of the centre: (10, 10) at orthographicSize 100
		Host.Frame();
		var aim = new Vector3(10, 22, 0).normalized;	// from the arrow at (0, -12)
		Assert.True((gm.arrowObj.transform.up - aim).magnitude < 1e-4f);
		Host.MouseUp(430, 330);
		Host.Frame();
		var rb = shot.GetComponent<Rigidbody>();
		Assert.True(shot.transform.parent == null && !rb.isKinematic && shot.GetComponent<Collider>().enabled);
		// The launch speed is 30 along the aim.
		Assert.True((rb.velocity - aim * 30).magnitude < 1e-3f);
		Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, rb.constraints);	// free in x and y
		// A new bubble is loaded into the arrow as soon as the shot leaves.
		Assert.Equal(gm.arrowObj.transform, gm.arrowBub.transform.parent);
		Assert.Equal(new[] { "shoot" }, Host.Played(audio.GetComponent<AudioSource>()));
	}

	[Fact]
	public void B3_LandingPopsAGroupOfThreeAndDropsWhatHungFromIt()
	{
		Ready();
		// t is the loaded colour. u = t % Colours + 1 is always another colour in 1..Colours; with
		// 4 colours, t = 4 gives u = 1.
		int t = Loaded, u = t % BubbleScene.Colours + 1;
		// The shot and the two t bubbles make three. (13,12) hangs from the anchor. (10,14) hangs
		// only from the popped ones.
		Board((12, 13, t), (11, 13, t), (13, 12, u), (10, 14, u));
		Land(0.1f, -1.9f, 12, 13);
		// The three pop, and (10,14) drops with nothing left to hold it. The score of 4 counts all
		// four, and only the anchor and (13,12) are left.
		Assert.Equal("12,12 13,12", Occupied());
		Assert.Equal("SCORE:  4", Ui("Label_Score").GetComponent<UILabel>().text);
		Assert.Equal("4", GameObject.Find("hit(Clone)").transform.GetChild(0).GetComponent<UILabel>().text);
		Assert.NotNull(GameObject.Find("banner1(Clone)"));
		Assert.Equal(4, Object.FindObjectsOfType(typeof(Transform)).Count(p => p.name.StartsWith("Particle")));
		Assert.Equal(new[] { "shoot", "hit", "score" }, Host.Played(audio.GetComponent<AudioSource>()));
	}

	[Fact]
	public void B4_EachMissHidesAnIndicatorAndTheSixthShootsFiveFromOutside()
	{
		Ready();
		Board((12, 13, Loaded % BubbleScene.Colours + 1));
		// The landing bubble's colour differs, so nothing pops and the shot counts as a miss,
		// hiding the first indicator.
		Land(0.1f, -1.9f, 12, 13);
		Assert.Equal(1, gm.badShot);
		Assert.False(Shown("Sprite_bottom/Hit_1"));
		gm.badShot = 5;
		Land(1.1f, -1.9f, 12, 13);
		// The sixth miss turns the count to -5 and shows all six indicators again. It then sends
		// five bubbles in from outside, free to move only in x and y.
		Assert.Equal(-5, gm.badShot);
		Assert.All(Enumerable.Range(1, 6), i => Assert.True(Shown("Sprite_bottom/Hit_" + i)));
		Host.Run(0.8f);
		var incoming = Object.FindObjectsOfType(typeof(Rigidbody)).Cast<Rigidbody>().Where(b => !b.isKinematic);
		Assert.Equal(5, incoming.Count());
		Assert.All(incoming, b => Assert.Equal(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ, b.constraints));
		Assert.Contains("fromout", Host.Played(audio.GetComponent<AudioSource>()));
	}

	[Fact]
	public void FourthManagerTouchDestroysTheShotAsAMissWithoutLandingIt()
	{
		Ready();
		Board((12, 13, Loaded % BubbleScene.Colours + 1));
		Host.Run(0.25f);
		var shot = gm.arrowBub;
		Host.MouseDown(430, 400);
		Host.MouseUp(430, 400);
		Host.Frame();
		// Three touches are already counted, so this collision is the fourth.
		shot.GetComponent<Bubble>().hits = 3;
		var self = shot.GetComponent<Collider>();
		var b = gm.itemTable[12][13].GetComponent<Collider>();
		// One of the two contacts is against gm.topCol.
		shot.SendMessage("OnCollisionEnter", Host.Collision(b.gameObject, Vector3.zero, Host.Contact(shot.transform.position, self, gm.topCol), Host.Contact(b.transform.position, self, b)));
		Host.Run(0.1f);
		Assert.True(shot == null);
		// The shot is destroyed and not placed: the board is unchanged and a miss is counted.
		Assert.Equal("12,12 12,13", Occupied());
		Assert.Equal(1, gm.badShot);
	}

	[Theory, InlineData("reset"), InlineData("touch"), InlineData("anchor left")]
	public void B5_GameOverShowsPanelOverWithTheScore(string way)
	{
		Ready();
		var b = gm.itemTable[12][13];
		if (way == "reset") gm.SendMessage("OnClickReset");
		if (way == "touch")
			gm.SendMessage("OnCollisionEnter", Host.Collision(b.gameObject, Vector3.zero, Host.Contact(b.position, gm.topCol, b.GetComponent<Collider>())));
		if (way == "anchor left")
		{
			// The shot and the two bubbles of its colour pop, leaving only the anchor. That ends
			// the game, with 3 points.
			Board((12, 13, Loaded), (11, 13, Loaded));
			Land(0.1f, -1.9f, 12, 13);
		}
		Assert.Equal(GameStatus.Over, gm.status);
		Assert.Equal(Vector3.zero, Ui("Panel_Over").localPosition);
		Assert.Equal(" " + (way == "anchor left" ? 3 : 0), Ui("Panel_Over/Label_Score").GetComponent<UILabel>().text);
	}

	[Fact]
	public void B6_SoundButtonFlipsMuteAndItsSprites()
	{
		Build();
		gm.SendMessage("OnClickSound");
		Assert.True(AudioStore.mute && Shown("Button_Sound/Back_off") && !Shown("Button_Sound/Back_on"));
		// Played while muted, so "score" never reaches the source.
		AudioStore.Play("score");
		gm.SendMessage("OnClickSound");
		Assert.True(!AudioStore.mute && !Shown("Button_Sound/Back_off") && Shown("Button_Sound/Back_on"));
		AudioStore.Play("hit");
		Assert.Equal(new[] { "hit" }, Host.Played(audio.GetComponent<AudioSource>()));
	}

	[Fact]
	public void B7_GuiManagerRoutesPressReleaseAndKeys()
	{
		var cam = new GameObject("cam") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 0, -10);
		// hitLayer 1 is the mask for layer 0, where the ball is.
		var gui = new GameObject("GUI").AddComponent<GUIManager>();
		gui.hitLayer = 1;
		var text = new GameObject("Text").AddComponent<GUIText>();
		text.pixelInset = new Rect(0, 0, 100, 100);
		var ball = new GameObject("Ball");	// at the screen centre
		ball.AddComponent<Renderer>();
		ball.AddComponent<Collider>();
		var key = new GameObject("Key").AddComponent<GUITexture>();
		key.pixelInset = new Rect(700, 500, 100, 100);
		gui.buttons.Add(text.gameObject.AddComponent<GUIButton>());
		gui.buttons.Add(ball.AddComponent<GUIButton>());
		gui.keys.Add(key.gameObject.AddComponent<GUIButton>());

		// (50, 50) is inside the text's pixel inset, so the text button is pressed and scaled to
		// 0.9. The ball at the centre is not pressed.
		Host.MouseDown(50, 50);
		Host.Frame();
		Assert.Equal(new[] { 0.9f, 1f }, gui.buttons.Select(b => b.transform.localScale.x));
		// The release at the centre restores both scales. A ray hits the ball's collider, which
		// makes the ball the touched button.
		Host.MouseUp(400, 300);
		Host.Frame();
		Assert.Equal(new[] { 1f, 1f }, gui.buttons.Select(b => b.transform.localScale.x));
		Assert.Same(gui.buttons[1], gui.touchedButton);
		Host.MouseDown(750, 550);
		Host.Frame();
		Assert.Equal(0.9f, key.transform.localScale.x);
		// The key button's press does not quit; only Escape does.
		Assert.False(Host.Quit());
		Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.Quit());
	}

	[Fact]
	public void GetConnectedFloodsSameColourOverTheSixSkewedNeighbours()
	{
		Ready();
		// (11,15) and (13,13) are the skewed neighbours of (12,14), (10,16) one of (11,15);
		// (13,15) and (11,13) are diagonals, not neighbours; (12,13) is another colour.
		Board((12, 14, 1), (11, 15, 1), (13, 13, 1), (10, 16, 1), (13, 15, 1), (11, 13, 1), (12, 13, 2));
		// Floods from (12,14) across same-colour neighbours only, and returns those transforms.
		var names = gm.GetConnected(gm.itemTable[12][14]).Select(t => t.name).OrderBy(n => n);
		Assert.Equal(new[] { "bubble_10_16_1", "bubble_11_15_1", "bubble_12_14_1", "bubble_13_13_1" }, names);
	}

	[Fact]
	public void ClearSepareatedKeepsWhatJoinsTheAnchorThroughAnyColourAndIncomingTriggers()
	{
		Ready();
		int t = Loaded, u = t % BubbleScene.Colours + 1;
		Board((12, 13, t), (11, 13, t), (13, 12, u), (13, 13, u), (12, 14, u), (10, 14, u));
		// A trigger collider stands for a bubble still coming in from outside.
		gm.itemTable[10][14].GetComponent<Collider>().isTrigger = true;	// came in from outside
		Land(0.1f, -1.9f, 12, 13);
		// The shot and the two t bubbles pop for 3 points. The u bubbles that join the anchor
		// stay, whatever their colour. (10,14) joins nothing but stays, because it is a trigger.
		Assert.Equal("10,14 12,12 12,14 13,12 13,13", Occupied());
		Assert.Equal(3, gm.score);
	}

	[Theory]
	[InlineData(0.1f, -1.9f, 11, 14, 0f, -2f)]	// the nearest empty neighbour
	[InlineData(-1f, 0f, 11, 13, -0.5f, -1f)]	// on the diagonal (11,12), which is no neighbour
	[InlineData(0.1f, -0.1f, 13, 12, 1f, 0f)]	// next to the anchor, which is taken
	public void InsertBubble2SnapsToTheNearestEmptyNeighbour(float x, float y, int r, int c, float px, float py)
	{
		Ready();
		int t = Loaded;
		Board((12, 13, t % BubbleScene.Colours + 1));
		var shot = Land(x, y, 12, 13);
		Assert.Same(shot.transform, gm.itemTable[r][c]);
		Assert.Equal(new Vector3(px, py, 0), shot.transform.position);
		Assert.Equal("bubble_" + r + "_" + c + "_" + t, shot.name);
		// Once placed, the shot has lost its Rigidbody. It is named by its new cell and colour,
		// and sits at that cell's position.
		Assert.Null(shot.GetComponent<Rigidbody>());
	}

	[Fact]
	public void SixthMissCountsDownFromMinusFiveAndResumesAfterTwoSeconds()
	{
		Ready();
		gm.badShot = 5;
		// The sixth miss turns 5 into -5.
		gm.PlusBadShot();
		Assert.Equal(-5, gm.badShot);
		gm.PlusBadShot();	// not counted while the five come in
		Host.Frame();
		Assert.Equal(-5, gm.badShot);
		// While the five come in, touch is off and the bubbles' colliders, the anchor's among
		// them, are triggers.
		Assert.True(!gm.canTouch && gm.itemTable[12][12].GetComponent<Collider>().isTrigger);
		Host.Run(3f);
		Assert.Equal(0, gm.badShot);
		Assert.True(gm.canTouch && !gm.itemTable[12][12].GetComponent<Collider>().isTrigger);
	}

	[Fact]
	public void AudioStoreMuteHoldsOnlyForPlainPlayAndAnUnknownNamePlaysNothing()
	{
		Build();
		AudioStore.mute = true;
		// playSound with a volume plays even while muted, while Play with an unknown name plays
		// nothing.
		audio.playSound("hit", 1);
		AudioStore.mute = false;
		AudioStore.Play("nope");
		Assert.Equal(new[] { "hit" }, Host.Played(audio.GetComponent<AudioSource>()));
	}
}
