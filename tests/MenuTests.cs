/*
 * Exercises the menu, progress, scoring, physics, pause and HUD scripts on the simulated host.
 * Each test sends the messages a player would cause (mouse, trigger, collision, key and GUI
 * clicks), then checks panels, PlayerPrefs keys, drawn GUI text, played clips and the loaded
 * level. Make builds any script by reflection with a renderer, an audio source and a fresh value
 * for each public GameObject, Transform or other engine-object field, so no scene has to be wired
 * by hand. Tagged supplies colliders whose tag the scripts test against.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
	/// <summary>A scene object with the script, a renderer and an audio source; its clip, texture,
	/// object and prefab fields get new ones named after the field; Awake follows setup.</summary>
	static MonoBehaviour Make(Type type, Action<MonoBehaviour> setup = null)
	{
		Action<MonoBehaviour> fill = b =>
		{
			b.gameObject.AddComponent<Renderer>();
			b.gameObject.AddComponent<AudioSource>();
			foreach (var f in type.GetFields())
			{
				// GameObject fields get a new object, Transform fields get a host prefab's
				// transform, other engine-object fields get a fresh instance, and anything else
				// gets null.
				var v = f.FieldType == typeof(GameObject) ? new GameObject(f.Name) : f.FieldType == typeof(Transform) ? Host.Prefab(f.Name).transform
					: f.FieldType.IsSubclassOf(typeof(Object)) ? (Object)Activator.CreateInstance(f.FieldType) : null;
				// Unity objects convert to false when null, so fields that are not engine objects
				// keep their defaults. Naming each value after its field lets the assertions
				// compare clip and texture names.
				if (v) { v.name = f.Name; f.SetValue(b, v); }
			}
			setup?.Invoke(b);
		};
		// Host.Make is generic, so the runtime type is bound through reflection, and the object is
		// named after the type.
		return (MonoBehaviour)typeof(Host).GetMethod("Make").MakeGenericMethod(type).Invoke(null, new object[] { type.Name, fill });
	}
	static T Make<T>(Action<T> setup = null) where T : MonoBehaviour { return (T)Make(typeof(T), b => setup?.Invoke((T)b)); }
	/// <summary>
	/// The tag is set on the collider's own object, which is the object that trigger and collision
	/// handlers receive.
	/// </summary>
	static Collider Tagged(string tag) { return new GameObject(tag) { tag = tag }.AddComponent<Collider>(); }

	[Fact]
	public void M1_NewGameClearsProgressAndLoadsLevel1()
	{
		// Progress, trophy and both score keys are seeded, so the test can show the new game
		// erases all four.
		PlayerPrefs.SetInt("LEVEL2", 2);
		PlayerPrefs.SetInt("TROPHY1", 1);
		PlayerPrefs.SetInt("points", 40);
		PlayerPrefs.SetInt("Pontos", 40);
		var go = new GameObject("NewGame");
		go.AddComponent<Renderer>();
		go.AddComponent<AudioSource>();
		go.AddComponent<MenuNewGame>();

		// The load is delayed: after 1 second the scene is still Main, and by 1.5 seconds LEVEL1
		// is loaded with LEVEL1 as the only saved key.
		go.SendMessage("OnMouseUp");
		Host.Run(1f);
		Assert.Equal("Main", Application.loadedLevelName);
		Host.Run(0.5f);

		Assert.False(PlayerPrefs.HasKey("LEVEL2") || PlayerPrefs.HasKey("TROPHY1") || PlayerPrefs.HasKey("points") || PlayerPrefs.HasKey("Pontos"));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL1"));
		Assert.Equal("LEVEL1", Application.loadedLevelName);
	}

	[Fact]
	public void M1_PlayLevelLoadsItsLevelAndQuitQuits()
	{
		var play = Make<Playlevel>(p => p.playlevel = "LEVEL3");
		var quit = Make<MenuQuit>();
		play.SendMessage("OnMouseUp");
		quit.SendMessage("OnMouseUp");
		// The quit is recorded at once, while the Play button's level load lands only after a
		// delay.
		Assert.True(Host.Quit());
		Host.Run(1f);
		Assert.Equal("LEVEL3", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(typeof(MenuRace), "racemenuActivation", "mainMenuActivation", 1.5f)]
	[InlineData(typeof(MenuScoreBoard), "scoreBoardActivation", "mainMenuActivation", 0f)]
	[InlineData(typeof(MenuTrophies), "menuTropiesActivation", "mainMenuActivation", 1.2f)]
	[InlineData(typeof(MenuBack), "mainMenuActivation", "thismenuActivation", 1f)]
	public void M1_MenuButtonsSwitchPanels(Type type, string show, string hide, float seconds)
	{
		GameObject Panel(MonoBehaviour b, string field) { return (GameObject)type.GetField(field).GetValue(b); }
		// The target panel starts hidden, so its activation can be credited to the click.
		var button = Make(type, b => Panel(b, show).SetActive(false));
		button.SendMessage("OnMouseUp");
		// Stopping 0.02 seconds short of each delay checks that no switch comes early. The
		// exception is MenuScoreBoard, whose delay is 0 and which switches at once. The following
		// frame completes every switch.
		Host.Run(seconds - 0.02f);
		Assert.Equal(seconds == 0, Panel(button, show).activeSelf);
		Host.Frame();
		Assert.True(Panel(button, show).activeSelf);
		Assert.False(Panel(button, hide).activeSelf);
		// Only the confirm clip is expected here, not the hover sound.
		Assert.Equal(new[] { "ButtonConfirm" }, Host.Played(button.GetComponent<AudioSource>()));
	}

	[Theory]
	[InlineData(typeof(MenuNewGame))]
	[InlineData(typeof(Playlevel))]
	[InlineData(typeof(MenuRace))]
	[InlineData(typeof(MenuScoreBoard))]
	[InlineData(typeof(MenuTrophies))]
	[InlineData(typeof(MenuBack))]
	[InlineData(typeof(MenuQuit))]
	[InlineData(typeof(trophyOpen))]
	[InlineData(typeof(TrophyClose))]
	public void M1_ButtonsSwapTextureAndPlayOnHover(Type type)
	{
		// Every button type, including both trophy buttons, should show an over texture and the
		// hover sound while hovered, and drop the over texture on exit.
		var button = Make(type);
		var material = button.GetComponent<Renderer>().material;
		button.SendMessage("OnMouseEnter");
		Assert.Contains("over", material.mainTexture.name);
		Assert.Equal(new[] { "menuSound" }, Host.Played(button.GetComponent<AudioSource>()));
		button.SendMessage("OnMouseExit");
		Assert.DoesNotContain("over", material.mainTexture.name);
	}

	[Fact]
	public void M2_BoardsShowUnlockedDialogsAndSwapOpenClose()
	{
		// LEVEL1 and TROPHY3 are set while LEVEL2 and TROPHY1 are absent, giving each board one
		// unlocked entry and one locked entry.
		PlayerPrefs.SetInt("LEVEL1", 1);
		PlayerPrefs.SetInt("TROPHY3", 3);
		var race = Make<RaceMenu>();
		var trophies = Make<trophyMenu>();
		var open = Make<trophyOpen>();
		// Close shares open's two buttons, so the toggle can be checked in both directions.
		var close = Make<TrophyClose>(c => { c.OpenBtn = open.OpenBtn; c.CloseBtn = open.CloseBtn; });
		Host.Frame();
		Assert.True(race.level1Dialog.activeSelf && !race.level1lock.activeSelf && race.level2lock.activeSelf && !race.level2Dialog.activeSelf);
		Assert.True(trophies.trophy3Dialog.activeSelf && !trophies.trophy3lock.activeSelf && trophies.trophy1lock.activeSelf && !trophies.trophy1Dialog.activeSelf);
		Assert.False(open.CloseBtn.activeSelf);
		open.SendMessage("OnMouseUp");
		Assert.True(open.CloseBtn.activeSelf && !open.OpenBtn.activeSelf);
		close.SendMessage("OnMouseUp");
		Assert.True(open.OpenBtn.activeSelf && !open.CloseBtn.activeSelf);
	}

	[Theory]
	[InlineData(0, false, true)]
	[InlineData(1, false, false)]
	public void M2_RaceMenuLocksAt0AndShowsOnlyAtN(int saved, bool dialog, bool locked)
	{
		PlayerPrefs.SetInt("LEVEL2", saved);
		// The lock starts off. A saved 0 turns it back on, while 1 leaves both the lock and the
		// dialog hidden.
		var race = Make<RaceMenu>(r => r.level2lock.SetActive(false));
		Host.Frame();
		Assert.Equal((dialog, locked), (race.level2Dialog.activeSelf, race.level2lock.activeSelf));
	}

	[Fact]
	public void M3_UnlocksSaveProgressAndNextLevelLoads()
	{
		// The statics are set directly and reappear later as the saved Pontos 7 and points 12.
		GetScore.score = 7;
		ColPoints.points = 12;
		var player = Tagged("Player");
		// With countMax 2, the drawn countdown reads 2 at about 3 seconds and 1 at about 4. By 5
		// seconds the drop object has spawned and the gate clip has played.
		var timer = Make<Timer>(t => t.countMax = 2);
		Host.Run(3.1f);
		Assert.Contains("Timer: 2", Host.Drawn());
		Host.Run(1f);
		Assert.Contains("Timer: 1", Host.Drawn());
		Host.Run(1f);
		Assert.True(GameObject.Find("dropObj(Clone)"));
		Assert.Equal(new[] { "GateOpen" }, Host.Played(timer.GetComponent<AudioSource>()));

		var gate = Make<Level_unlocks>(l => { l.levelName = "LEVEL2"; l.levelNumber = 2; });
		var trophy = Make<Trophy_unlocks>();
		var next = Make<NextLevel>();
		foreach (var c in new Component[] { gate, trophy, next }) c.SendMessage("OnTriggerEnter", player);
		Host.Frame();
		// A destroyed Unity object converts to false, so this checks that the gate removed itself.
		Assert.False(gate);
		// LEVEL2 stores the level number 2 and TROPHY1 stores 1, while the two statics are written
		// to Pontos and points.
		Assert.Equal((7, 2, 1, 12), (PlayerPrefs.GetInt("Pontos"), PlayerPrefs.GetInt("LEVEL2"), PlayerPrefs.GetInt("TROPHY1"), PlayerPrefs.GetInt("points")));
		Assert.Contains("UNLOCKED: TROPHY1", Host.Drawn());
		Assert.Contains("LOADING...", Host.Drawn());
		Host.Run(2f);
		Assert.Equal("LEVEL2", Application.loadedLevelName);
	}

	[Fact]
	public void M3_NextLevelRefusesWhileItsKeyIsMissing()
	{
		// With nothing unlocked, the Player trigger draws no loading text, and no load follows
		// even after 2.1 seconds.
		Make<NextLevel>().SendMessage("OnTriggerEnter", Tagged("Player"));
		Host.Run(2.1f);
		Assert.DoesNotContain("LOADING...", Host.Drawn());
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(typeof(Timer), "LEVEL1")]
	[InlineData(typeof(Level_unlocks), "LEVEL1")]
	[InlineData(typeof(Trophy_unlocks), "TROPHY1")]
	public void M3_UnlockObjectsRemoveThemselvesWhenUnlocked(Type type, string key)
	{
		// With the key present at 0, each object is expected to be gone after a single frame.
		PlayerPrefs.SetInt(key, 0);
		var unlock = Make(type);
		Host.Frame();
		Assert.False(unlock);
	}

	[Fact]
	public void M4_ScoringCountsAndShowsPoints()
	{
		PlayerPrefs.SetInt("points", 100);
		PlayerPrefs.SetInt("Pontos", 3);
		var points = Make<ColPoints>();
		var score = Make<GetScore>();
		var enemy = Make<EnemyDamage>();
		Make<ScoreBoardMenu>();
		Host.Frame();
		points.SendMessage("OnTriggerEnter", Tagged("PT"));
		// A contact at height 21 scores, while M4_GetScoreIgnoresHitsAt20 shows that exactly 20
		// does not.
		score.SendMessage("OnCollisionEnter", Host.Collision(Tagged("COM").gameObject, new Vector3(0, 21, 0)));
		enemy.SendMessage("ApplyDamage2", 100f);
		Host.Frame();
		// The kill accounts for 100 of the 202 points, as M4_EnemyDiesOnce shows, and Pontos goes
		// from the saved 3 to 8. The scoreboard shows the saved 100.
		Assert.Equal(new[] { "POINTS: 202", "Pontos: 8", "Total Points: 100" }, Host.Drawn());
		Assert.False(enemy);
		Assert.Equal(new[] { "dieSound" }, Host.Played(null));
		Assert.True(GameObject.Find("deadReplacement(Clone)"));
	}

	[Fact]
	public void M4_GetScoreIgnoresHitsAt20()
	{
		var score = Make<GetScore>();
		Host.Frame();
		score.SendMessage("OnCollisionEnter", Host.Collision(Tagged("COM").gameObject, new Vector3(0, 20, 0)));
		Assert.Equal(0, GetScore.score);
	}

	[Fact]
	public void M4_EnemyDiesOnce()
	{
		ColPoints.points = 0;
		var enemy = Make<EnemyDamage>();
		enemy.SendMessage("ApplyDamage2", 100f);
		// A second hit after death must add no points and play no second clip.
		enemy.SendMessage("ApplyDamage2", 50f);
		Host.Frame();
		Assert.Equal(100, ColPoints.points);
		Assert.Single(Host.Played(null));
	}

	[Fact]
	public void M5_ForcesPushHoldAndSpin()
	{
		Rigidbody Body(float x) { var b = Tagged("Body").gameObject.AddComponent<Rigidbody>(); b.transform.position = new Vector3(x, 0, 0); return b; }
		// Only the body 2 units away is pushed outward and upward by the blast, while the one at 6
		// stays still.
		Rigidbody near = Body(2), far = Body(6);
		Host.Make<ExplosionForce>("Blast");
		var push = Host.Make<AddRegidBodyForce>("Push", p => p.gameObject.AddComponent<Rigidbody>());
		var held = Host.Make<SleepRigidBodys>("Held", s => s.gameObject.AddComponent<Rigidbody>()).GetComponent<Rigidbody>();
		var spin = Host.Make<RotateObject>("Spin");
		Host.Run(0.9f);
		Assert.True(near.velocity.x > 0 && near.velocity.y > 0);
		Assert.Equal(Vector3.zero, far.velocity);
		Assert.Equal(new Vector3(222222, 555555, 55522), push.GetComponent<Rigidbody>().velocity);
		// Held's Y position is frozen until a collision clears every constraint.
		Assert.Equal(RigidbodyConstraints.FreezePositionY, held.constraints);
		held.SendMessage("OnCollisionEnter", Host.Collision(near.gameObject, Vector3.one));
		Assert.Equal(RigidbodyConstraints.None, held.constraints);
		// After 0.9 seconds the spin is expected to stand at 90 degrees on z.
		Assert.Equal(90f, spin.transform.eulerAngles.z, 0.01f);
	}

	[Fact]
	public void M6_PauseWindowFreezesAndItsButtonsWork()
	{
		// The scene starts as LEVEL1, so Retry's reload of the current level can be checked by
		// name.
		Host.Reset("LEVEL1");
		Host.Levels("MainMenu", "LEVEL1");
		var pause = Host.Make<PauseMenu>("Pause");
		// P toggles the pause: the first press sets time scale 0 and draws PAUSED, and the second
		// restores 1 with nothing drawn.
		Host.Key(KeyCode.P); Host.Frame();
		Assert.Equal((0f, "PAUSED"), (Time.timeScale, Host.Drawn()[0]));
		Host.Key(KeyCode.P); Host.Frame();
		Assert.Equal((1f, 0), (Time.timeScale, Host.Drawn().Count));
		Host.Key(KeyCode.P); Host.Frame();
		// Save stores this position, and Load after the move to zero brings back 1, 2, 3.
		pause.transform.position = new Vector3(1, 2, 3);
		Host.ClickGUI(70, 310); Host.Frame(); // Save
		pause.transform.position = Vector3.zero;
		Host.ClickGUI(70, 360); Host.Frame(); // Load
		Assert.Equal(new Vector3(1, 2, 3), pause.transform.position);
		Host.ClickGUI(70, 260); Host.Frame(); // Exit To Windows
		Assert.True(Host.Quit());
		Host.Key(KeyCode.P); Host.Frame();
		// Retry is expected to restore time scale 1 and reload LEVEL1, which destroys the pause
		// object.
		Host.ClickGUI(70, 160); Host.Frame(); // Retry
		Assert.Equal((false, 1f, "LEVEL1"), ((bool)pause, Time.timeScale, Application.loadedLevelName));

		// A new pause object is needed because the reload destroyed the previous one.
		Host.Make<PauseMenu>("Pause");
		Host.Key(KeyCode.P); Host.Frame();
		Host.ClickGUI(70, 210); Host.Frame(); // Exit Main Menu
		Assert.Equal((1f, "MainMenu"), (Time.timeScale, Application.loadedLevelName));
	}

	[Fact]
	public void M7_GameOverShowsThenLoadsMainMenu()
	{
		Host.Make<GameOver>("GameOver");
		Host.Frame();
		Assert.Equal(new[] { "GameOver" }, Host.Drawn());
		// The wait is 5 seconds: at 4.9 the scene is still Main, and at 5.0 MainMenu loads.
		Host.Run(4.9f);
		Assert.Equal("Main", Application.loadedLevelName);
		Host.Run(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void M8_KeysPickGunsAndArrowFollowsMouse()
	{
		var guns = Make<WeaponSelection>();
		var arrow = Make<randomArrow>();
		// Creating randomArrow hides the system cursor before any frame runs.
		Assert.False(Cursor.visible);
		Host.Mouse(100, 500);
		Host.Frame();
		// Mouse y 500 is drawn at GUI y 100 because GUI coordinates run down from the top, and the
		// pointer is drawn 32 by 32.
		Assert.Equal((arrow.pointer, new Rect(100, 100, 32, 32)), (Host.DrawnImages().Single(), Host.DrawnRects().Single()));
		// Keys 2 and 3 select Gun1, key 1 brings back Gun0, and key 4 leaves Gun0 active.
		foreach (var (key, gun0) in new[] { (KeyCode.Alpha2, false), (KeyCode.Alpha3, false), (KeyCode.Alpha1, true), (KeyCode.Alpha4, true) })
		{
			Host.Key(key); Host.Frame();
			Assert.Equal((gun0, !gun0), (guns.Gun0.activeSelf, guns.Gun1.activeSelf));
		}
	}
}
