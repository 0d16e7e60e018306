using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program on a new save and drives it with the start's typed commands.
/// </summary>
public class GameTests
{
    const string PACKS = "UI/Titlescreen/LevelSelect/Packs/Table/";
    const string LEVELS = "UI/Titlescreen/LevelSelect/Levels/Table/";
    const string HUD = "UI/Game/Hud/";

    public GameTests()
    {
        Environment.SetEnvironmentVariable("SAVE_FOLDER", Directory.CreateTempSubdirectory().FullName);
        Environment.SetEnvironmentVariable("MOBILE_PLATFORM", null);
        PersistentLocalSingleton<GlobalAdManager>.Instance.videoReady = true;
        Input.axes.Clear();
        Program.build();
    }

    static string run(params string[] lines) => string.Concat(lines.Select(Program.run));

    static GameObject find(string path) => Program.scene.transform.Find(path).gameObject;

    static bool visible(string path) => find(path).activeInHierarchy;

    static void restart()
    {
        Program.scene.BroadcastMessage("OnApplicationQuit");
        Program.build();
    }

    /// <summary>
    /// From the title to the game screen on the given level of the first pack, with the given car.
    /// </summary>
    static void play(int level = 1, int car = 1)
    {
        run("press UI/Titlescreen/Menu/Play", "press " + PACKS + "Pack1", "press " + LEVELS + "Level" + level);
        for (int i = 1; i < car; i++)
            run("press UI/Garage/Menu/Right");
        run("press UI/Garage/Menu/Play");
    }

    [Fact]
    public void startShowsTitleMenu()
    {
        Assert.Contains("Titlescreen\n      Menu\n        Play\n        Settings\n", run("show"));
    }

    [Fact]
    public void levelSelectOpensWonLevelsAndUnlocksByVideo()
    {
        run("press UI/Titlescreen/Menu/Play", "press " + PACKS + "Pack2");
        Assert.Equal("Pack 02", find(PACKS + "Pack2/Title").GetComponent<Text>().text);
        Assert.True(visible(PACKS + "Pack1/Free") && visible(PACKS + "Pack2/Locked") && visible(PACKS + "Pack3/Locked"));
        Assert.False(visible("UI/Titlescreen/LevelSelect/Levels"));

        DataManager.Instance.levelComplete(2);
        run("press " + PACKS + "Pack1");
        Assert.True(visible(LEVELS + "Level2/Free") && visible(LEVELS + "Level3/Locked") && visible(LEVELS + "Level8/Locked"));
        Assert.True(visible(LEVELS + "Level1/Stars/Star2/Full") && visible(LEVELS + "Level1/Stars/Star3/Empty"));

        Assert.True(visible(LEVELS + "Level3/Unlock"));
        Assert.False(visible(LEVELS + "Level4/Unlock"));
        run("press " + LEVELS + "Level3");
        restart();
        Assert.True(DataManager.Instance.isLevelActive(0, 2));

        run("press UI/Titlescreen/Menu/Play", "press " + PACKS + "Pack1", "press " + LEVELS + "Level3");
        Assert.True(visible("UI/Garage/Menu"));
        Assert.Equal(2, DataManager.Instance.currentLevelNormal);
    }

    [Fact]
    public void levelsOpenByStarsOrVideoAndPacksFollowTheirFirstLevel()
    {
        DataManager data = DataManager.Instance;
        Assert.True(data.isLevelActive(0, 0));
        Assert.False(data.isLevelActive(0, 1));
        Assert.False(data.isPackActive(1));
        data.persistentObject.starsLevels[7] = 1;
        Assert.True(data.isLevelActive(0, 8));
        Assert.True(data.isPackActive(1));
        Assert.False(data.isPackActive(2));
        data.unlockLevel(2, 0);
        Assert.True(data.isPackActive(2));
        Assert.False(data.isLevelActive(2, 8));
    }

    [Fact]
    public void garageStepsThroughCarsAndPlays()
    {
        run("press UI/Titlescreen/Menu/Play", "press " + PACKS + "Pack1", "press " + LEVELS + "Level1");
        Assert.False(visible("UI/Garage/Menu/Left") || visible("UI/Garage/Menu/Buy"));
        run("press UI/Garage/Menu/Right", "press UI/Garage/Menu/Right", "press UI/Garage/Menu/Right");
        Assert.True(visible("World/Garage/Car/Car4") && !visible("World/Garage/Car/Car3"));
        Assert.Equal("+5", find("UI/Garage/Menu/Time/Text").GetComponent<Text>().text);
        Assert.Equal(3 / 13f * 0.9f + 0.1f, find("UI/Garage/Menu/Speed").transform.localScale.x, 4);
        for (int i = 4; i < 14; i++)
            run("press UI/Garage/Menu/Right");
        Assert.False(visible("UI/Garage/Menu/Right"));
        Assert.True(visible("World/Garage/Car/Car14") && visible("UI/Garage/Menu/Play"));
        run("press UI/Garage/Menu/Play");
        Assert.True(visible("UI/Game/Hud") && visible("World/Game/Car/Car14"));
    }

    [Fact]
    public void mobileCarIsBoughtWithDiamondsOrOpensStore()
    {
        Environment.SetEnvironmentVariable("MOBILE_PLATFORM", "1");
        run("press UI/Titlescreen/Menu/Play", "press " + PACKS + "Pack1", "press " + LEVELS + "Level1", "press UI/Garage/Menu/Right");
        Assert.Equal("Buy for 50", find("UI/Garage/Menu/Buy/Label").GetComponent<Text>().text);
        Assert.False(visible("UI/Garage/Menu/Play"));
        run("press UI/Garage/Menu/Buy");
        Assert.True(visible("UI/Store") && !visible("UI/Garage/Menu"));
        Assert.Equal(0, DataManager.Instance.persistentObject.diamonds);

        run("press UI/Store/Close");
        DataManager.Instance.persistentObject.diamonds = 60;
        run("press UI/Garage/Menu/Buy");
        Assert.Equal(10, DataManager.Instance.persistentObject.diamonds);
        Assert.True(visible("UI/Garage/Menu/Play") && !visible("UI/Garage/Menu/Buy"));
        restart();
        Assert.True(DataManager.Instance.persistentObject.boughtCars[1]);
    }

    [Fact]
    public void parkingInTheSpotWinsAndSavesStars()
    {
        play();
        Assert.Equal("3", find(HUD + "Hearts").GetComponent<Text>().text);
        Assert.Equal("01:00", find(HUD + "Time").GetComponent<Text>().text);
        run("wait 2");
        Assert.Equal("01:00", find(HUD + "Time").GetComponent<Text>().text);
        run("axis 1", "wait 2", "car 0 19.5", "wait 1");
        Assert.Equal("00:57", find(HUD + "Time").GetComponent<Text>().text);
        Assert.Equal("Wait 2", find(HUD + "ParkingBar/Countdown/Timer").GetComponent<Text>().text);
        run("car 0 15", "car 0 20");
        Assert.Equal("Wait 3", find(HUD + "ParkingBar/Countdown/Timer").GetComponent<Text>().text);
        run("wait 3");
        Assert.True(visible("UI/Game/Complete/Star3"));
        restart();
        Assert.Equal(3, DataManager.Instance.persistentObject.starsLevels[0]);
        Assert.True(DataManager.Instance.isLevelActive(0, 1));

        play();
        run("axis 1", "car 0 20", "wait 4", "press UI/Game/Complete/Next");
        Assert.True(visible("UI/Garage/Menu"));
        Assert.Equal(1, DataManager.Instance.currentLevelNormal);
    }

    [Fact]
    public void starsFollowTheTimesAndCarBonusDoesNotPileUp()
    {
        play(1, 4);
        GameHud hud = GameHud.Instance;
        Assert.Equal(65, hud.currentLevel.timeLevel[(int)LevelClass.TimeType.Lose]);
        run("press UI/Game/Hud/Pause", "press UI/Game/Pause/Abandon", "press UI/Game/Fail/Restart");
        Assert.Equal(65, hud.currentLevel.timeLevel[(int)LevelClass.TimeType.Lose]);
        hud.levelTime = 19;
        Assert.Equal(3, hud.finalStars);
        hud.levelTime = 20;
        Assert.Equal(2, hud.finalStars);
        hud.levelTime = 40;
        Assert.Equal(1, hud.finalStars);
        hud.levelTime = 5;
        hud.continueLevelFromFail();
        Assert.Equal(2, hud.finalStars);
    }

    [Fact]
    public void nextLevelCrossesPackEndAndStopsAtTheLast()
    {
        DataManager data = DataManager.Instance;
        data.currentLevel = 7;
        data.setNextLevel();
        Assert.Equal((1, 0), (data.currentPack, data.currentLevel));
        data.currentPack = 2;
        data.currentLevel = 7;
        data.setNextLevel();
        Assert.Equal((2, 7), (data.currentPack, data.currentLevel));
    }

    [Fact]
    public void crashesFailAndVideoContinues()
    {
        play();
        run("axis 1", "collide", "collide");
        Assert.Equal("1", find(HUD + "Hearts").GetComponent<Text>().text);
        run("collide", "collide");
        Assert.True(visible("UI/Game/Fail/Video") && !visible("UI/Game/Hud"));
        Assert.Equal(0, GameHud.Instance.health);
        PersistentLocalSingleton<GlobalAdManager>.Instance.videoReady = false;
        run("wait 0");
        Assert.False(visible("UI/Game/Fail/Video"));
        PersistentLocalSingleton<GlobalAdManager>.Instance.videoReady = true;
        run("wait 0", "press UI/Game/Fail/Video");
        Assert.Equal("3", find(HUD + "Hearts").GetComponent<Text>().text);
        Assert.Equal(GameHud.ParkingState.Game, GameHud.Instance.currentState);

        run("press UI/Game/Hud/Pause", "wait 2");
        Assert.Equal(GameHud.ParkingState.Pause, GameHud.Instance.currentState);
        string time = find(HUD + "Time").GetComponent<Text>().text;
        run("press UI/Game/Pause/Resume", "wait 2");
        Assert.NotEqual(time, find(HUD + "Time").GetComponent<Text>().text);
        run("wait 60", "press UI/Game/Fail/Leave");
        Assert.True(visible("UI/Garage/Menu"));
        Assert.Equal(1, DataManager.Instance.persistentObject.starsLevels[0]);
    }

    [Fact]
    public void continueRestoresTimeByFailReason()
    {
        play();
        GameHud hud = GameHud.Instance;
        hud.failReasonIndex = (int)FailReasonType.Time;
        hud.levelTime = 60;
        hud.continueLevelFromFail();
        Assert.Equal(0, hud.levelTime);
        hud.failReasonIndex = (int)FailReasonType.HP;
        hud.levelTime = 25;
        hud.continueLevelFromFail();
        Assert.Equal(15, hud.levelTime);
        hud.levelTime = 7;
        hud.continueLevelFromFail();
        Assert.Equal(0, hud.levelTime);
        Assert.Equal(3, hud.health);
    }

    [Fact]
    public void settingsChangeSoundControlsAndResetProgress()
    {
        DataManager.Instance.levelComplete(3);
        run("press UI/Titlescreen/Menu/Settings", "press UI/Titlescreen/Settings/Music", "press UI/Titlescreen/Settings/Control/Arrows",
            "press UI/Titlescreen/Settings/Position/Right", "slider UI/Titlescreen/Settings/Sensitivity 0.5");
        Assert.Contains("Music [ ]\n        Sound [x]\n        Control\n          Wheel [ ]\n          Arrows [x]", run("show"));
        Assert.Equal("English", find("UI/Titlescreen/Settings/Language/Name").GetComponent<Text>().text);
        Assert.Equal(0.5f, DataManager.Instance.persistentObject.steerSensitivity);
        run("press UI/Titlescreen/Settings/Reset");
        Assert.False(DataManager.Instance.isLevelActive(0, 1));
        restart();
        Assert.True(find("Managers/Sound").GetComponent<AudioSource>().mute);
        play();
        Assert.True(visible(HUD + "Controls/Right/Arrows") && !visible(HUD + "Controls/Right/Wheel"));
    }

    [Fact]
    public void storeItemShowsOneCaptionAndPurchaseFailedCloses()
    {
        ItemButtonStore item = find("UI/Store/Item").GetComponent<ItemButtonStore>();
        item.setButton("500", "$1.99", 1, false);
        item.setButton(null, "", 1, false);
        Assert.Equal(("500", "$1.99", "chest"), (item.currencyLabel.text, item.localPriceLabel.text, find("UI/Store/Item/Icon").GetComponent<Image>().sprite.name));
        Assert.True(item.bottomText.activeSelf && !item.videoText.activeSelf);
        item.setButton("", "", 0, true);
        Assert.True(item.videoText.activeSelf && !item.bottomText.activeSelf);
        find("UI/Store/PurchaseFailed").GetComponent<PurchaseFailed>().clickCancel();
        Assert.Null(Program.scene.transform.Find("UI/Store/PurchaseFailed"));
    }
}
