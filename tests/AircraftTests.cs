/*
 * Drives the aircraft game's scripts through a scene host and checks their results: fuel-bar drain
 * and warnings, the fuel tank's limits, landing-gear toggling, instruction and pause screens,
 * level buttons, and the wind, water and rain scripts. Each test builds its objects with Host.Make
 * or new GameObject, then advances time with Host.Frame or Host.Run. Keys and clicks are sent with
 * Host.Key and SendMessage. Results are read from component fields and from static flags that
 * several scripts share. Those statics outlive a test, so the constructor clears them before each
 * one.
 */
using UnityEngine;
using Xunit;

public class AircraftTests : SceneTest
{
	public AircraftTests()
	{
		// xUnit builds a new instance for every test, so this reset runs first each time. Without
		// it, an engine stopped or a low-fuel flag left by one test would leak into the next.
		Engine.CurrentRPM = 0; Engine.engineIsStopped = false; Aircraft.isInstructionActive = false;
		Pause.isPaused = false; ProgressBar.lowFuel = false; HealthSystem.lowFuel = false;
	}

	// A fuel bar whose drain is rpm / 40,000,000 of the bar per 0.02-second frame at full time scale.
	static UISlider Bar(float rpm)
	{
		// The RPM is a static that ProgressBar reads, so it is set before the bar exists.
		Engine.CurrentRPM = rpm;
		var fill = new GameObject("Foreground").AddComponent<UISprite>();
		// The foreground sprite is attached so the tests can read the colour and alpha the bar
		// gives its fill.
		return Host.Make<ProgressBar>("Bar", b => { b.progressbar = b.gameObject.AddComponent<UISlider>(); b.progressbar.foregroundWidget = fill; }).progressbar;
	}

	[Fact]
	public void A1_FuelDrainsWithRpmTurnsRedAndStopsEngine()
	{
		// 1.92e7 / 4e7 drains 0.48 per frame. After frame one the bar is at 0.52 and still white.
		// After frame two it is at 0.04, which raises lowFuel and turns the fill red. Frame three
		// would go below zero, so the bar is held at 0, the engine stops and the fill is hidden.
		var bar = Bar(1.92e7f);
		Host.Frame();
		Assert.Equal(0.52f, bar.value, 3);
		Assert.Equal(Color.white, bar.foregroundWidget.color);
		Host.Frame();
		Assert.Equal(0.04f, bar.value, 3);
		Assert.True(ProgressBar.lowFuel);
		Assert.Equal(Color.red, bar.foregroundWidget.color);
		Assert.False(Engine.engineIsStopped);
		Host.Frame();
		Assert.Equal(0f, bar.value);
		Assert.True(Engine.engineIsStopped);
		Assert.Equal(0f, bar.foregroundWidget.alpha);
	}

	[Fact]
	public void A1_FuelDrainsBySecondsNotFrames()
	{
		// 2e5 / 4e7 is 0.005 per 0.02 s, or 0.25 per second. With 0.01-second frames, one second
		// is 100 frames of 0.0025 each, which leaves 0.75. Double the frames gives the same loss.
		var bar = Bar(2e5f);
		Host.frameSeconds = 0.01f;
		Host.Run(1f);
		Assert.Equal(0.75f, bar.value, 3);
	}

	[Theory]
	[InlineData(0.5f)]
	[InlineData(0f)]
	public void A1_FuelHeldStillBelowFullTimeScale(float scale)
	{
		// At this RPM a second of drain would empty the bar several times over, so a value still
		// at 1 shows no drain at half or zero time scale.
		var bar = Bar(1.92e7f);
		Time.timeScale = scale;
		Host.Run(1f);
		Assert.Equal(1f, bar.value);
	}

	[Fact]
	public void A1_NoRedWarningWhenTheBarEmptiesAtOnce()
	{
		// The drain equals the whole bar, so it goes from full to empty in one frame and never
		// passes through the low band. The alpha is forced to 1 before comparing, because an empty
		// bar's fill is hidden.
		var bar = Bar(4e7f);
		Host.Frame();
		Assert.Equal(0f, bar.value);
		Assert.True(Engine.engineIsStopped);
		Assert.False(ProgressBar.lowFuel);
		Assert.Equal(Color.white, bar.foregroundWidget.color with { a = 1 });
	}

	[Fact]
	public void A2_TankAddsAndWarnsUnderATenth()
	{
		// The 100-wide rect gives a maximum of 100. Adding 50 gives 50, and then taking 45 leaves
		// 5. That is under a tenth of the maximum, so the warning is raised while the engine keeps
		// running.
		var tank = new HealthSystem(new Rect(0, 0, 100, 10), false, null, null, 0);
		tank.Initialize();
		Assert.Equal(100f, tank.max_value);
		tank.IncrimentBar(50);
		tank.Update();
		Assert.Equal(50f, tank.current_value);
		Assert.False(HealthSystem.lowFuel);
		tank.IncrimentBar(-45);
		tank.Update();
		Assert.True(HealthSystem.lowFuel);
		Assert.False(Engine.engineIsStopped);
	}

	[Theory]
	[InlineData(150f, 100f, false)]
	[InlineData(-20f, 0f, true)]
	public void A2_TankClampsAtBothEnds(float add, float held, bool stopped)
	{
		// 150 is held at the maximum of 100. -20 is held at 0, and an empty tank both stops the
		// engine and raises the warning.
		var tank = new HealthSystem(new Rect(0, 0, 100, 10), new Rect(0, 0, 10, 10), false, null, null, 0);
		tank.Initialize();
		tank.IncrimentBar(add);
		tank.Update();
		Assert.Equal(held, tank.current_value);
		Assert.Equal(stopped, Engine.engineIsStopped);
		Assert.Equal(stopped, HealthSystem.lowFuel);
	}

	[Theory]
	[InlineData("Main", 1)]
	[InlineData("Level1", 2)]
	public void A3_SpaceTurnsBothLegsAndBack(string level, int toLower)
	{
		// In "Main" the first Space lowers the gear. In "Level1" one Space is taken first and the
		// legs still point up, so the loop presses toLower - 1 times before the check.
		Host.Reset(level);
		var gear = Host.Make<LandingPosition>("Plane", g => { g.leftLeg = new GameObject("L").transform; g.rightLeg = new GameObject("R").transform; });
		for (int i = 1; i < toLower; i++) { Host.Key(KeyCode.Space); Host.Frame(); }
		Assert.True(gear.leftLeg.up == Vector3.up);
		Host.Key(KeyCode.Space); Host.Frame();
		Assert.True(gear.leftLeg.up == Vector3.right && gear.rightLeg.up == Vector3.right);
		Host.Key(KeyCode.Space); Host.Frame();
		Assert.True(gear.leftLeg.up == Vector3.up && gear.rightLeg.up == Vector3.up);
		Assert.False(LandingPosition.landing);
	}

	[Fact]
	public void A4_ClickOrSpaceClosesInstructions()
	{
		// Both ways of closing are run on the same object. Each round sets the instruction,
		// time-scale and audio-pause state again first.
		var go = Host.Make<InstructionContinue>("Continue").gameObject;
		foreach (bool click in new[] { true, false })
		{
			Aircraft.isInstructionActive = true; Time.timeScale = 0; AudioListener.pause = true;
			if (click) go.SendMessage("OnClick"); else Host.Key(KeyCode.Space);
			Host.Frame();
			Assert.False(Aircraft.isInstructionActive);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(AudioListener.pause);
		}
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void A4_PauseRefusedWhileInstructionsShow(bool click)
	{
		var screen = new GameObject("PauseScreen");
		screen.SetActive(false);
		var pause = Host.Make<Pause>("Pause", p => p.pauseScreen = screen);
		// A frame runs before the instruction flag is set, so Pause has started. The refusal then
		// comes from the flag alone.
		Host.Frame();
		Aircraft.isInstructionActive = true;
		if (click) pause.SendMessage("OnClick"); else Host.Key(KeyCode.Escape);
		Host.Frame();
		Assert.False(screen.activeSelf || Pause.isPaused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void A5_PauseScreenAndItsButtons()
	{
		// "Level3" is loaded first so that Restart can be seen reloading that same level.
		Host.Reset("Level3");
		var screen = new GameObject("PauseScreen");
		screen.SetActive(false);
		var pause = Host.Make<Pause>("Pause", p => p.pauseScreen = screen);
		var music = new GameObject("Music");
		var icon = new GameObject("Icon").AddComponent<UISprite>();
		var toggle = Host.Make<PAUSE_Music>("MusicButton", m => { m.music = music; m.sprite = icon; m.spriteName_On = "on"; m.spriteName_Off = "off"; });
		Host.Frame();
		pause.SendMessage("OnClick");
		Assert.True(screen.activeSelf && Pause.isPaused && AudioListener.pause);
		Assert.Equal(0f, Time.timeScale);
		// Escape toggles the same pause that a click opened, undoing all four effects.
		Host.Key(KeyCode.Escape); Host.Frame();
		Assert.False(screen.activeSelf || Pause.isPaused || AudioListener.pause);
		Assert.Equal(1f, Time.timeScale);

		pause.SendMessage("OnClick");
		Host.Make<PAUSE_Resume>("Resume", r => r.pauseScreen = screen).SendMessage("OnClick");
		Assert.False(screen.activeSelf || Pause.isPaused || AudioListener.pause);

		// Each click flips the music object and swaps the icon between the two sprite names.
		toggle.SendMessage("OnClick"); Host.Frame();
		Assert.False(music.activeSelf);
		Assert.Equal("off", icon.spriteName);
		toggle.SendMessage("OnClick"); Host.Frame();
		Assert.Equal("on", icon.spriteName);

		pause.SendMessage("OnClick");
		Host.Make<PAUSE_Restart>("Restart").SendMessage("OnClick");
		// Restart brings time back at once. The level loads on the next frame, and the load
		// destroys the pause object.
		Assert.Equal(1f, Time.timeScale);
		Host.Frame();
		Assert.True(pause == null);
		Assert.Equal("Level3", Application.loadedLevelName);
		Time.timeScale = 0; AudioListener.pause = true;
		// Menu clears the audio pause at once. The load of "Menu" waits for the next frame.
		Host.Make<PAUSE_MENU>("Menu").SendMessage("OnClick");
		Assert.False(AudioListener.pause);
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void A6_LevelButtonsLoadReloadAndQuit()
	{
		Host.Make<LoadLevelOnClick>("Play", b => b.levelName = "Level2").SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
		var reload = Host.Make<ReloadCurrentLevel>("Retry");
		reload.SendMessage("OnClick");
		Host.Frame();
		// The reload destroys the button itself, which Unity's null check reports, and the level
		// name stays "Level2".
		Assert.True(reload == null);
		Assert.Equal("Level2", Application.loadedLevelName);
		Host.Make<QuitGame>("Quit").SendMessage("OnExitButtonClicked");
		Assert.True(Host.Quit());
	}

	[Fact]
	public void A6_SecondTapWithinSevenSecondsIgnored()
	{
		var button = Host.Make<LoadLevelOnClick>("Play", b => b.levelName = "Level2");
		// The button is kept through level loads, so the same instance can be tapped again after
		// the first load.
		Object.DontDestroyOnLoad(button);
		button.SendMessage("OnClick");
		Host.Frame();
		button.levelName = "Level3";
		// A tap 6.9 s after the first still loads nothing new. Once 7 s have passed, a tap loads
		// the changed name.
		Host.Run(6.9f);
		button.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
		Host.Run(0.1f);
		button.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Level3", Application.loadedLevelName);
	}

	[Fact]
	public void A6_EmptyLevelNameLoadsNothingAndKeepsTapsOpen()
	{
		// An empty name loads nothing. It also starts no lockout, because the next tap loads at
		// once.
		var button = Host.Make<LoadLevelOnClick>("Play", b => b.levelName = "");
		button.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		button.levelName = "Level2";
		button.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Level2", Application.loadedLevelName);
	}

	[Fact]
	public void A7_WindWaterRainAndFadingText()
	{
		var plane = new GameObject("Plane");
		var body = plane.AddComponent<Rigidbody>();
		var source = plane.AddComponent<AudioSource>();
		plane.AddComponent<WindForce>();
		var water = new GameObject("Water") { tag = "Water" }.AddComponent<Collider>();
		var wind = new GameObject("Wind") { tag = "Wind" }.AddComponent<Collider>();
		plane.AddComponent<EnterWater>().splash = new AudioClip { name = "splash" };
		plane.transform.position = new Vector3(3, 4, 5);
		var rain = Host.Make<RainFollow>("Rain", r => r.target = plane);
		var label = new GameObject("Label").AddComponent<UILabel>();
		label.gameObject.AddComponent<Txt>();
		Host.Frame();
		// Two entries into water play the splash only once and leave the velocity untouched.
		plane.SendMessage("OnTriggerEnter", water);
		plane.SendMessage("OnTriggerEnter", water);
		Assert.Equal(new[] { "splash" }, Host.Played(source));
		Assert.Equal(Vector3.zero, body.velocity);
		plane.SendMessage("OnTriggerEnter", wind);
		// The wind trigger sets the body's velocity outright to 5000 along -z.
		Assert.Equal(new Vector3(0, 0, -5000), body.velocity);
		Host.Run(0.08f);
		// The rain sits 100 above the plane: (3, 4, 5) becomes (3, 104, 5).
		Assert.Equal(new Vector3(3, 104, 5), rain.transform.position);
		Assert.Equal(0.7f, label.effectColor.a, 3);
	}
}
