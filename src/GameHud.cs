/*
 * Runs the in-level HUD of a parking game as a singleton. OnEnable resets the level, clock, health
 * and stars. Update then drives a small state machine (Init, Game, Pause, End) that advances the
 * level clock, forwards updates to the current level and pauses the car's rigidbody outside play.
 * Failure comes from the clock or from collisions draining health and goes through
 * setContinueFailPanel, while winGame records stars. Both end paths set End before swapping panels
 * so the clock stops, the continue handlers restore health and time before play resumes, and
 * button handlers leave screen changes to UserInterface with ads shown in their callbacks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameHud : CustomUnitySingleton<GameHud>
{
    /// <summary>
    /// Seconds taken off the clock when continuing after a non-time failure; a time failure resets
    /// the clock to zero instead.
    /// </summary>
    private const int BONUS_TIME = 10;
    public GameObject hudPanel;
    public GameObject gameContainer;

    public GameObject tutorialPanel;

    public GameObject failPanel;
    public GameObject completePanel;

    public void endTutorial()
    {
    }

    public void startGame()
    {
        currentState = ParkingState.Game;
        blackScreen.SetActive(false);
    }

    public ParkingBar parkingBar;
    public Text heartLabel;
    public GameObject[] starsObjects;

    /// <summary>
    /// Holds a FailReasonType value cast to int; continueLevelFromFail reads it to decide how much
    /// time to give back.
    /// </summary>
    internal int failReasonIndex;

    internal LevelClass currentLevel;
    /// <summary>
    /// Seconds of active play; it counts up only in Game state while the level isn't parking, and
    /// is compared against the level's timeLevel thresholds.
    /// </summary>
    internal float levelTime;

    internal ParkingState currentState;

    public enum ParkingState
    {
        Pause,
        Init,
        Game,
        End
    }

    public PlayerCar playerCar;

    public Text timeLabel;

    internal int health;
    /// <summary>
    /// Set once the player continues after a fail; from then on finalStars can't return 3 for this
    /// level.
    /// </summary>
    bool hasGameContinued;

    public GameObject blackScreen;

    void OnEnable()
    {
        blackScreen.SetActive(true);

        // Every child of this object starts hidden before the HUD panel is made the base panel.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        UserInterface.Instance.setPanelEnabled();
        UserInterface.Instance.setBasePanel(hudPanel);

        parkingBar.gameObject.SetActive(false);
        gameContainer.SetActive(true);
        AnalyticsManager.Instance.levelEvent("LevelStart");

        hasGameContinued = false;
        levelTime = 0;
        this.currentState = ParkingState.Init;

        // Order kept here: the map is activated, then the level is selected, and only after both
        // does initialize run.
        this.currentLevel = LevelContainer.Instance.currentLevel;
        LevelContainer.Instance.setActiveMap(this.currentLevel.mapObject);
        LevelContainer.Instance.setActiveLevel(DataManager.Instance.currentLevelNormal);

        this.currentLevel.initialize();

        foreach (GameObject item in starsObjects)
        {
            item.SetActive(false);
        }

        health = DataManager.Instance.maxHealth;
        heartLabel.text = health.ToString();


        // When an interstitial is ready, the screen transition is forced to finish before the ad
        // is shown.
        if (PersistentLocalSingleton<GlobalAdManager>.Instance.hasInterstitial())
        {
            UserInterface.Instance.transitionPanel.forceEndTransition();
            PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial(0, "garage_to_game");
        }
        blackScreen.SetActive(false);
    }

    void OnDisable()
    {
        StopAllCoroutines();

        if (gameContainer != null)
            gameContainer.SetActive(false);
    }

    void Update()
    {
        // Shows time remaining, the lose threshold minus levelTime; with a 90 s limit and 30 s
        // played it formats 60 s.
        timeLabel.text = UtilParking.FormatSeconds(currentLevel.timeLevel[(int)LevelClass.TimeType.Lose] - levelTime);

        // Stars shown live follow finalStars, so they drop as the clock passes each threshold.
        for (int i = 0; i < starsObjects.Length; i++)
        {
            Utils.setVisibleTween(starsObjects[i], i < finalStars);
        }
        //conta tempo jogo
        if (currentState == ParkingState.Init)
        {
            // The clock waits in Init until the player first throttles or reverses.
            if (GameController.Instance.throttle > 0 || GameController.Instance.reverse > 0)
            {
                currentState = ParkingState.Game;
            }
        }
        if (currentState == ParkingState.Game)
        {
            // When UserInterface reports the HUD panel as not active, play moves to Pause and the
            // clock freezes; the next check returns to Game once it is active again.
            if (!UserInterface.Instance.isPanelActive(hudPanel))
            {
                currentState = ParkingState.Pause;
            }
        }
        if (currentState == ParkingState.Pause && UserInterface.Instance.isPanelActive(hudPanel))
        {
            currentState = ParkingState.Game;
        }

        // Time spent parking doesn't count; reaching the lose threshold sets End inside
        // setContinueFailPanel, so this branch fires once.
        if (currentState == ParkingState.Game && !currentLevel.isParking)
        {
            levelTime += Time.deltaTime;
            if (levelTime >= currentLevel.timeLevel[(int)LevelClass.TimeType.Lose])
            {
                setContinueFailPanel((int)FailReasonType.Time);
            }
        }


        if (currentState == ParkingState.Game)
        {
            currentLevel.mUpdate();
        }

        if (playerCar.currentSkin != null)
        {
            // The car's physics pause in Pause and End but run in Init and Game.
            playerCar.currentSkin.GetComponent<EVP.RigidbodyPause>().pause = currentState != ParkingState.Game && currentState != ParkingState.Init;
        }
    }

    /// <summary>
    /// The bar fills as value falls (value 0.25 gives 0.75) and the visibility passed to
    /// setActiveTween turns false once value reaches 0.9; the countdown shows only while parking,
    /// with winTime rounded to whole seconds.
    /// </summary>
    public void closeToPark(float value, bool isParking, float winTime)
    {
        parkingBar.gameObject.SetActive(true);
        Utils.setActiveTween(parkingBar.gameObject, value < 0.9f, true);

        parkingBar.progressBar.value = 1 - value;
        parkingBar.countDownObject.SetActive(isParking);
        parkingBar.timerLabel.text = LocalDataManager.Instance.localizedText("WaitKey") + " " + Mathf.RoundToInt(winTime);
    }

    /// <summary>
    /// Ends the round as a fail: the black screen covers the switch and End stops the clock; only
    /// after the base panel clears do the interstitial and the fail panel tween run, and the black
    /// screen hides when that tween completes.
    /// </summary>
    public void setContinueFailPanel(int reason)
    {
        blackScreen.SetActive(true);

        failReasonIndex = reason;

        currentState = ParkingState.End;
        hudPanel.SetActive(false);

        UserInterface.Instance.setNewBasePanel(null, () =>
        {
            PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial("loose");
            Utils.playTween(failPanel, true, null, (a) =>
            {
                Utils.playTween(blackScreen, false, 0.6f, (b) =>
                {
                    blackScreen.SetActive(false);
                });
            });
        });
    }

    /// <summary>
    /// Like setContinueFailPanel but with no black screen and no reason stored, so failReasonIndex
    /// keeps its last value.
    /// </summary>
    public void clickAbandonLevel()
    {
        currentState = ParkingState.End;
        UserInterface.Instance.setNewBasePanel(null, () =>
        {
            PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial("loose");
            Utils.playTween(failPanel, true);
        });
    }

    /// <summary>
    /// Time and health are restored at once, but state stays End, so the clock stays still until
    /// the rewarded video's callback sets Game and restores the HUD base panel.
    /// </summary>
    public void clickContinueForFree()
    {
        continueLevelFromFail();
        PersistentLocalSingleton<GlobalAdManager>.Instance.showVideoAds(() =>
        {
            AnalyticsManager.Instance.levelEvent("LevelContinueWithAds");
            currentState = ParkingState.Game;
            UserInterface.Instance.setNewBasePanel(hudPanel, null);
        });
    }

    public void continueLevelFromFail()
    {
        // A time fail restarts the clock at zero; any other reason gives back BONUS_TIME, clamped
        // at zero: 25 s becomes 15, 7 s becomes 0.
        if (failReasonIndex == (int)FailReasonType.Time)
        {
            levelTime = 0;
        }
        else
        {
            levelTime -= BONUS_TIME;
            if (levelTime < 0)
            {
                levelTime = 0;
            }
        }

        health = DataManager.Instance.maxHealth;
        heartLabel.text = health.ToString();
        hasGameContinued = true;
        failPanel.SetActive(false);
        hudPanel.SetActive(true);
    }

    public void winGame()
    {
        // Stars are recorded as they stand now; End stops levelTime, so the stars shown match what
        // levelComplete saves.
        blackScreen.SetActive(true);

        currentState = ParkingState.End;
        hudPanel.SetActive(false);

        AnalyticsManager.Instance.levelEvent("LevelWin", this.finalStars);
        DataManager.Instance.levelComplete(finalStars);

        UserInterface.Instance.setNewBasePanel(null, () =>
        {
            PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial("win");

            Utils.playTween(completePanel, true, null, (a) =>
            {
                Utils.playTween(blackScreen, false, 0.6f, (b) =>
                {
                    blackScreen.SetActive(false);
                });
            });
        });
    }

    public void restartClick()
    {
        parkingBar.gameObject.SetActive(false);

        UserInterface.Instance.changeScreen(ScreenName.Game, null, () =>
         {
             PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial("game_restart");
         });
    }

    public void clickContinueFromWin()
    {
        // Advances the saved level before returning to the garage.
        DataManager.Instance.setNextLevel();
        UserInterface.Instance.changeScreen(ScreenName.Garage, null, () => { });
    }

    public void clickContinueFromFail()
    {
        currentState = ParkingState.End;
        hudPanel.SetActive(false);

        // After the rewarded video, the level counts as complete with one star and play moves to
        // the garage.
        PersistentLocalSingleton<GlobalAdManager>.Instance.showVideoAds(() =>
        {
            Debug.Log("Fail ads continue end!!!");
            DataManager.Instance.levelComplete(1);
            AnalyticsManager.Instance.levelEvent("LevelContinueFromLose", 1);
            UserInterface.Instance.changeScreen(ScreenName.Garage);
        });
    }

    public void levelClick()
    {
        // Each navigation handler resets state to Init before leaving the Game screen.
        currentState = ParkingState.Init;
        UserInterface.Instance.changeScreen(ScreenName.Titlescreen, UserInterface.Instance.levelSelect, () => { });
    }

    public void menuClick()
    {
        currentState = ParkingState.Init;
        UserInterface.Instance.changeScreen(ScreenName.Titlescreen, null, () =>
        {
            PersistentLocalSingleton<GlobalAdManager>.Instance.showInterstitial(0, "game_to_menu");
        });
    }


    public void garageClick()
    {
        currentState = ParkingState.Init;
        UserInterface.Instance.changeScreen(ScreenName.Garage, null, () => { });
    }

    public void resetProgress()
    {
        DataManager.Instance.resetProgress();
    }

    public void hitCheckPoint()
    {
        return;
    }

    /// <summary>
    /// With CloseWin 30 and Win 60: 20 s gives 3 (2 if the level was continued), 45 s gives 2, 75 s
    /// gives 1.
    /// </summary>
    public int finalStars
    {
        get
        {
            if (levelTime < currentLevel.timeLevel[(int)LevelClass.TimeType.CloseWin] && !hasGameContinued)
                return 3;
            else
                if (levelTime < currentLevel.timeLevel[(int)LevelClass.TimeType.Win])
                return 2;
            else
                return 1;
        }
    }

    public void onPlayerCollision()
    {
        // Health only counts down from above zero, and the fail panel opens only on the hit that
        // reaches zero; later hits change nothing.
        if (health > 0)
        {
            health--;
            heartLabel.text = health.ToString();

            if (health == 0)
            {
                setContinueFailPanel((int)FailReasonType.HP);
            }
        }
    }
}
