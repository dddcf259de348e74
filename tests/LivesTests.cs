/*
 * Drives a LifeHandler through the simulated host to check its life count, refill countdown, ad
 * notice, hearts and menu panel. Make wires every UI reference the handler reads, and can seed ES3
 * with a saved count plus a backdated timestamp so that Start sees a return after time away. Each
 * test then steps frames or seconds with Host and reads texts, hearts, animator flags and the
 * stored ES3 values.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LivesTests : SceneTest
{
	// The handler's object with its texts, panel, notice and hearts; saved lives (if any) as left minutesAway ago.
	static LifeHandler Make(int saved = -1, double minutesAway = 0)
	{
		// Cleared so the static reference left by an earlier test's handler does not carry into
		// this one.
		LifeHandler.instance = null;
		// A negative count skips seeding, so Start finds nothing saved; L1 expects it then to
		// store 5.
		if (saved >= 0)
		{
			ES3.Save("LIVES_KEY", saved);
			// Backdated by minutesAway, so 17 gives a stamp 17 minutes before now.
			ES3.Save("LIVES_TIMER_KEY", DateTime.UtcNow - TimeSpan.FromMinutes(minutesAway));
		}
		return Host.Make<LifeHandler>("Lives", h =>
		{
			GameObject Child(string n) { var g = new GameObject(n); g.transform.parent = h.transform; return g; }
			h.currentLivesText = Child("Count").AddComponent<Text>();
			h.timerText = Child("Timer").AddComponent<Text>();
			h.livesObj = Child("Panel");
			h.livesAnimator = h.gameObject.AddComponent<Animator>();
			h.adNotAvailableObj = Child("NoAd");
			// Starts hidden so a tap's effect can be seen; L2 expects it gone again within 2
			// seconds at this 1.5 setting.
			h.adNotAvailableObj.SetActive(false);
			h.adNotAvailableTimer = 1.5f;
			var a = h.lifeAnimation = Child("Hearts").AddComponent<LifeAnimation>();
			// Five hearts, one for each life at the full count of 5.
			a.hearts = Enumerable.Range(0, 5).Select(i => Child("Heart")).ToList();
			a.minusOneObj = Child("Minus");
			a.minusOneTrasnform = a.minusOneObj.transform;
			a.minusOneFinalPos = Vector3.up;
			a.minusSpeed = 1;
		});
	}

	[Fact]
	public void L1_ConsumeCountsDownFiveMinutesAndGivesLifeBack()
	{
		var h = Make();
		var a = h.lifeAnimation;
		Host.Frame();
		Assert.Equal(5, ES3.Load("LIVES_KEY", 0));
		// Consuming from 5 leaves 4 and starts a five-minute countdown, which already reads 04:59.
		Assert.True(h.ConsumeLifeToPlay());
		Assert.Equal("4", h.currentLivesText.text);
		Assert.Equal("04:59", h.timerText.text);

		// Loading a level plays the loss: the fifth heart switches off and the minus-one marker
		// appears.
		Application.LoadLevel("Level1");
		Host.Frame();
		Assert.Equal(new[] { true, true, true, true, false }, a.hearts.Select(g => g.activeSelf));
		Assert.True(a.minusOneObj.activeSelf);

		// 301 seconds passes the 300-second span, so the life comes back and the timer rests at
		// 00:00.
		Host.Run(301);
		Assert.Equal("5", h.currentLivesText.text);
		Assert.Equal("00:00", h.timerText.text);
		Assert.False(a.minusOneObj.activeSelf || a.hearts[0].activeSelf);

		h.AddFullLife();
		Assert.All(a.hearts, g => Assert.True(g.activeSelf));
	}

	[Fact]
	public void L2_NoAdShowsNoticeAndRepeatTapsWait()
	{
		var h = Make();
		var button = Host.Make<WatchAdOnClick>("WatchAd");
		Host.Frame();
		// With no ad available, a tap shows the notice. A tap just after it hides is ignored, and
		// a tap 1.1 seconds later shows it again.
		button.SendMessage("OnClick");
		Assert.True(h.adNotAvailableObj.activeSelf);
		Host.Run(2);
		Assert.False(h.adNotAvailableObj.activeSelf);
		button.SendMessage("OnClick");
		Assert.False(h.adNotAvailableObj.activeSelf);
		Host.Run(1.1f);
		button.SendMessage("OnClick");
		Assert.True(h.adNotAvailableObj.activeSelf);
	}

	// 17 minutes away: three five-minute spans, the countdown resumes from 3:00; never above totalLives.
	[Theory]
	[InlineData(0, 3, 4, "04:59")]
	[InlineData(4, 5, 5, "00:00")]
	public void StartRestoresOneLifePerFiveMinutesAway(int saved, int restored, int after, string timer)
	{
		// With 0 saved, 3 lives are restored and a fourth arrives 180 seconds later, after which
		// the timer restarts at 04:59. With 4 saved, the count stops at 5 and the timer stays at
		// 00:00.
		var h = Make(saved, 17);
		Host.Frame();
		Assert.Equal(restored.ToString(), h.currentLivesText.text);
		// 179.5 seconds stays inside the resumed remainder, and the next second completes it.
		Host.Run(179.5f);
		Assert.Equal(restored, h.currentLives);
		Host.Run(1);
		Assert.Equal(after, h.currentLives);
		Assert.Equal(timer, h.timerText.text);
	}

	[Fact]
	public void ConsumeAtZeroLivesRefusesAndChangesNothing()
	{
		var h = Make(0);
		Host.Frame();
		// Read before the refused call, so the test can show the call leaves the stamp as it was.
		var stamp = ES3.Load("LIVES_TIMER_KEY", DateTime.MinValue);
		Assert.False(h.ConsumeLifeToPlay());
		Assert.Equal(0, h.currentLives);
		Assert.Equal("0", h.currentLivesText.text);
		Assert.Equal(0, ES3.Load("LIVES_KEY", -1));
		Assert.Equal(stamp, ES3.Load("LIVES_TIMER_KEY", DateTime.MinValue));
	}

	[Theory]
	[InlineData("Menu", 4, true, true)]
	[InlineData("LevelSelect", 5, true, false)]
	[InlineData("Level1", 4, false, false)]
	public void LevelLoadShowsPanelOnlyInMenus(string level, int lives, bool panel, bool adHint)
	{
		var h = Make(lives);
		Host.Frame();
		// The panel is first put in the opposite state, so the assertion proves the level load set
		// it.
		h.livesObj.SetActive(!panel);
		Application.LoadLevel(level);
		Host.Frame();
		Assert.Equal(panel, h.livesObj.activeSelf);
		// The play flag is expected only in Menu with fewer than 5 lives.
		Assert.Equal(adHint, h.livesAnimator.GetBool("play"));
	}
}
