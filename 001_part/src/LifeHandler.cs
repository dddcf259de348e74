/*
 * Keeps a persistent lives count that regains one life every five minutes up to totalLives. It
 * stores the count and the time of the last change through ES3. A single instance survives scene
 * loads and shows or hides the lives UI per scene. Start credits time spent away,
 * ConsumeLifeToPlay spends a life, and TimerCoroutine counts down each second, then calls AddLife
 * and ProcessNextLife so another countdown starts while lives are still short. coroutineRunning
 * prevents two countdowns at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LifeHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static LifeHandler instance = null;
    public int totalLives = 5;
    public int currentLives = 5;
    public LifeAnimation lifeAnimation;
    public Text currentLivesText;
    public Text timerText;
    public GameObject livesObj;
    public string levelSelect;
    public Animator livesAnimator;
    public GameObject adNotAvailableObj;
    public float adNotAvailableTimer;


    private Coroutine timerCo;
    private bool coroutineRunning;
    private TimeSpan runningTime = new TimeSpan();
    private TimeSpan fiveMinutesTimeSpan = new TimeSpan(0, 5, 0);
    private TimeSpan oneSecondTimeSpan = new TimeSpan(0, 0, 1);
    /// <summary>
    /// Holds the UTC time of the last life change, rewritten on every gain or loss.
    /// </summary>
    private string LIVES_TIMER_KEY = "LIVES_TIMER_KEY";
    private string LIVES_KEY = "LIVES_KEY";
    private string stillTimer = "00:00";
    void Awake()
    {
        if (instance == null)
        {
            // Only the first instance subscribes, so the scene handler runs once per load.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += SceneManager_SceneLoaded;
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    private void SceneManager_SceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode arg1)
    {
        // Every scene other than the two menus counts as gameplay: the counter is hidden and the
        // animation shows the remaining hearts with a moving minus one.
        if(scene.name != "Menu" && scene.name != "LevelSelect")
        {
            livesObj.SetActive(false);
            lifeAnimation.SubtractLife(currentLives);
        }
        else
        {
            livesObj.SetActive(true);
            if(currentLives < totalLives)
            {
                PlayWatchAdButtonAnimation();
            }
        }
    }

    void Start()
    {
        // If the timer key exists, an earlier run saved state, so lives owed for the time away are
        // added.
        if (ES3.KeyExists(LIVES_TIMER_KEY))
        {
            currentLives = ES3.Load<int>(LIVES_KEY, totalLives);
            DateTime lastApplicationClosingTime = ES3.Load<DateTime>(LIVES_TIMER_KEY, DateTime.UtcNow);
            DateTime currentApplicationOpeningTime = DateTime.UtcNow;
            TimeSpan span = currentApplicationOpeningTime - lastApplicationClosingTime;
            if (currentLives < totalLives)
            {
                // Credits at most five lives, one per whole five minutes elapsed, subtracting each
                // from span. Example: 3 of 5 lives after 12 minutes away gives two lives and
                // leaves 2 minutes in span. AddLife ignores extra calls once lives are full.
                for (int i = 0; i < 5; i++)
                {
                    if (span.TotalMinutes >= fiveMinutesTimeSpan.TotalMinutes)
                    {
                        span = span.Subtract(fiveMinutesTimeSpan);
                        AddLife();
                    }
                }
            }
            currentLivesText.text = currentLives.ToString();
            if (currentLives < totalLives)
            {
                if(!coroutineRunning)
                {
                    // The first countdown is shortened by the leftover time; with 2 minutes left
                    // over it starts at 3:00.
                    var differenceSpan = fiveMinutesTimeSpan.Subtract(span);
                    runningTime = new TimeSpan();
                    runningTime = runningTime.Add(differenceSpan);
                    timerCo = StartCoroutine(TimerCoroutine());
                }
            }
            else
            {
                timerText.text = stillTimer;
            }
        }
        else
        {
            // First launch: start full and save a baseline time and count.
            DateTime currentDateTime = DateTime.UtcNow;
            currentLives = totalLives;
            ES3.Save(LIVES_TIMER_KEY, currentDateTime);
            ES3.Save(LIVES_KEY, currentLives);
            timerText.text = stillTimer;
            currentLivesText.text = currentLives.ToString();
        }
    }

    public bool ConsumeLifeToPlay()
    {
        // With zero lives nothing changes and false is returned.
        if (currentLives >= 1)
        {
            currentLives -= 1;
            currentLivesText.text = currentLives.ToString();
            ES3.Save(LIVES_TIMER_KEY, DateTime.UtcNow);
            ES3.Save(LIVES_KEY, currentLives);
            // An already running countdown keeps going, so spending a life does not restart the
            // wait for the next one.
            if (!coroutineRunning)
            {
                runningTime = new TimeSpan();
                runningTime = runningTime.Add(fiveMinutesTimeSpan);
                timerCo = StartCoroutine(TimerCoroutine());
            }
            return true;
        }
        return false;
    }

    public void AddLife()
    {
        if (currentLives < totalLives)
        {
            currentLives += 1;
            currentLivesText.text = currentLives.ToString();
            ES3.Save(LIVES_TIMER_KEY, DateTime.UtcNow);
            ES3.Save(LIVES_KEY, currentLives);
            // Reaching the maximum stops the countdown and shows 00:00.
            if (currentLives == totalLives && coroutineRunning)
            {
                StopCoroutine(timerCo);
                coroutineRunning = false;
                timerText.text = stillTimer;
            }
        }
    }

    /// <summary>
    /// Fills lives unconditionally, even when already full, and briefly shows every heart.
    /// </summary>
    public void AddFullLife()
    {
            currentLives = totalLives;
            currentLivesText.text = currentLives.ToString();
            ES3.Save(LIVES_TIMER_KEY, DateTime.UtcNow);
            ES3.Save(LIVES_KEY, currentLives);
            if (currentLives == totalLives && coroutineRunning)
            {
                StopCoroutine(timerCo);
                coroutineRunning = false;
                timerText.text = stillTimer;
            }
            lifeAnimation.ShowFullLives();
    }

    /// <summary>
    /// Called when a countdown ends: starts a fresh five-minute wait if lives are still below the
    /// maximum.
    /// </summary>
    private void ProcessNextLife()
    {
        if (currentLives < totalLives)
        {
            if(!coroutineRunning)
            {
                runningTime = new TimeSpan();
                runningTime = runningTime.Add(fiveMinutesTimeSpan);
                timerCo = StartCoroutine(TimerCoroutine());
            }
        }
        else
        {
            timerText.text = stillTimer;
        }
    }

    IEnumerator TimerCoroutine()
    {
        coroutineRunning = true;
        // Each pass subtracts a second, then displays, then waits. From 5:00 the first text is
        // 04:59, and the loop ends about 300 seconds later at zero.
        while (runningTime.TotalSeconds > 0)
        {
            runningTime = runningTime.Subtract(oneSecondTimeSpan);
            timerText.text = runningTime.Minutes.ToString("00") + ":" + runningTime.Seconds.ToString("00");
            yield return new WaitForSeconds(1);
        }
        // Cleared before AddLife so AddLife does not call StopCoroutine on this coroutine, and so
        // ProcessNextLife is free to start the next countdown.
        coroutineRunning = false;
        AddLife();
        ProcessNextLife();
    }

    public void PlayWatchAdButtonAnimation()
    {
        livesAnimator.SetBool("play", true);
    }

    public void MakeAnimationFalse()
    {
        livesAnimator.SetBool("play", false);
    }

    public void ShowAdNotAvailable()
    {
        adNotAvailableObj.SetActive(true);
        // Invoke by name hides the notice after adNotAvailableTimer seconds.
        Invoke("DisableAdNotAvailable", adNotAvailableTimer);
    }

    public void DisableAdNotAvailable()
    {
        adNotAvailableObj.SetActive(false);
    }
}
