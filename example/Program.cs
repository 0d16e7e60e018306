// The start: does the Unity host's part and no more. It builds the scene from the game's classes as
// the editor lays it out, runs frames and reads typed commands (see README.md).
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Static host for the game scene: build() assembles the tree once into the shared scene field,
/// then Main feeds each typed line through run, which reads or changes that tree and steps it.
/// </summary>
public static class Program
{
    /// <summary>
    /// One thirtieth of a second, about 0.0333; each handled command advances the scene by one such
    /// step, and wait counts time in steps of it.
    /// </summary>
    public const float FRAME = 1 / 30f;
    /// <summary>
    /// Root of everything build() creates; run, show and the quit broadcast all read it, so build
    /// must run first.
    /// </summary>
    public static GameObject scene;

    public static void Main()
    {
        // The scene must exist before the first command, since run resolves every target under
        // scene.transform.
        build();
        string line;
        // ReadLine gives null at end of input, which ends the loop and lets the quit message go
        // out.
        while ((line = Console.ReadLine()) != null)
        {
            // A failing command, such as a bad number, a missing word or a missing component,
            // prints its message and the loop carries on with the next line.
            try
            {
                Console.Write(run(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("can't: " + e.Message);
            }
        }
        // Sent once after input ends, to the root and its children, so DataManager's handler saves
        // progress on the way out.
        scene.BroadcastMessage("OnApplicationQuit");
    }

    /// <summary>
    /// Runs one command, then one frame; returns what it prints.
    /// </summary>
    public static string run(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter and a blank line yields no
        // words, making FirstOrDefault null for case null.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The second word is a path from the scene root as Transform.Find takes it, e.g.
        // UI/Titlescreen/Menu/Play; an unknown path leaves target null.
        GameObject target = words.Length > 1 ? scene.transform.Find(words[1])?.gameObject : null;
        switch (words.FirstOrDefault())
        {
            // A missing target, or one that is itself off or under an inactive parent, fails this
            // guard and falls to default, printing can't.
            case "press" when target != null && target.activeInHierarchy:
                // A grouped toggle is always set on, like picking a radio choice, while a lone
                // toggle flips; e.g. pressing Music when on turns it off, but pressing Arrows
                // leaves it on.
                Toggle toggle = target.GetComponent<Toggle>();
                if (toggle != null)
                    toggle.isOn = toggle.group != null || !toggle.isOn;
                else
                    target.GetComponent<Button>().onClick.Invoke();
                break;
            case "slider" when target != null && target.activeInHierarchy:
                // A missing third word or unparsable number throws before the value changes.
                target.GetComponent<Slider>().value = float.Parse(words[2]);
                break;
            case "axis":
                // Stored under the axis GameController's Update reads, which splits it into
                // throttle for positive values and reverse for negative ones, e.g. -0.5 gives
                // throttle 0 and reverse 0.5.
                Input.axes["Vertical"] = float.Parse(words[1]);
                break;
            case "car":
                // Moves the shown skin directly to x and z at height 0, and LevelClass.mUpdate
                // measures the parking distance from there; currentSkin is set only after
                // PlayerCar.mUpdate has run, which LevelClass.initialize does.
                GameHud.Instance.playerCar.currentSkin.transform.position = new Vector3(float.Parse(words[1]), 0, float.Parse(words[2]));
                break;
            case "collide":
                // The collision goes to the game car's object, where PlayerCar's handler reports
                // it to GameHud; the Collision carries no contact data.
                GameHud.Instance.playerCar.gameObject.SendMessage("OnCollisionEnter", new Collision());
                break;
            case "wait":
                // Steps frames while the running total stays under the given seconds, and the step
                // after the switch adds one more; e.g. wait 0.05 steps once at 0.0333, stops at
                // 0.0667, then the final step makes two frames. A value of one frame or less skips
                // the loop.
                for (float time = FRAME; time < float.Parse(words[1]); time += FRAME)
                    Time.step(FRAME, scene);
                break;
            case "show":
                // Returns before the frame step, so show only reads the scene and never advances
                // time.
                return show(scene.transform, "");
            case null:
                // A blank line does nothing and runs no frame.
                return "";
            default:
                return "can't: " + line + "\n";
        }
        // Each handled command except show ends with exactly one frame, so the scene reacts before
        // the next line is read.
        Time.step(FRAME, scene);
        return "";
    }

    /// <summary>
    /// Each visible object with its text, toggle, slider, sprite and bar scale.
    /// </summary>
    static string show(Transform transform, string indent)
    {
        // Depth-first walk printing one line per object, each child level indented two more
        // spaces.
        GameObject g = transform.gameObject;
        // activeSelf is checked, not activeInHierarchy: an object switched off hides itself and
        // its whole subtree, since its children are never visited.
        if (!g.activeSelf)
            return "";
        var line = new StringBuilder(indent + g.name);
        if (g.GetComponent<Text>() != null)
            line.Append(" \"" + g.GetComponent<Text>().text + "\"");
        if (g.GetComponent<Toggle>() != null)
            line.Append(g.GetComponent<Toggle>().isOn ? " [x]" : " [ ]");
        if (g.GetComponent<Slider>() != null)
            line.Append(" = " + g.GetComponent<Slider>().value);
        if (g.GetComponent<Image>() != null)
            line.Append(" (" + g.GetComponent<Image>().sprite?.name + " scale " + transform.localScale.x + ")");
        line.Append('\n');
        for (int i = 0; i < transform.childCount; i++)
            line.Append(show(transform.GetChild(i), indent + "  "));
        return line.ToString();
    }

    /// <summary>
    /// The scene as the editor lays it out; it wakes and runs its first frame.
    /// </summary>
    public static GameObject build()
    {
        // The root stays inactive while everything is added, so no component wakes before every
        // object and field link is in place; SetActive(true) at the end wakes them together.
        scene = new GameObject("Scene");
        scene.SetActive(false);
        Transform managers = node("Managers", scene.transform).transform;
        add<DataManager>("Data", managers);
        add<LocalDataManager>("LocalData", managers);
        SoundManager sound = add<SoundManager>("Sound", managers);
        // SoundManager's wake mutes or unmutes musicSource, so the source must be set before the
        // root is activated.
        sound.musicSource = sound.gameObject.AddComponent<AudioSource>();

        Transform world = node("World", scene.transform).transform;
        // Garage and Game worlds start hidden, each with its own PlayerCar, handed below to the
        // Garage screen and the GameHud respectively.
        GameObject garageObject = node("Garage", world, false);
        PlayerCar garageCar = car(garageObject.transform);
        GameObject gameContainer = node("Game", world, false);
        PlayerCar gameCar = car(gameContainer.transform);
        LevelContainer levels = add<LevelContainer>("Levels", gameContainer.transform);
        // Three maps of eight levels, matching DataManager's 3 packs of 8, so global level index i
        // stands on map i / 8, e.g. i = 10 goes to Map2.
        levels.maps = new GameObject[3];
        levels.levels = new LevelClass[24];
        for (int i = 0; i < levels.levels.Length; i++)
        {
            // ??= creates each map once, on the first level of its pack, at i = 0, 8 and 16.
            levels.maps[i / 8] ??= node("Map" + (i / 8 + 1), levels.transform);
            LevelClass levelClass = levels.levels[i] = add<LevelClass>("Level" + (i + 1), levels.maps[i / 8].transform);
            levelClass.mapObject = levels.maps[i / 8];
            // Times follow TimeType order CloseWin, Win, Lose and rise by a second per level, e.g.
            // Level3 (i = 2) gets 22, 42 and 62.
            levelClass.levelTimes = new float[] { 20 + i, 40 + i, 60 + i };
            // startPosition stays at the origin, so the spot lies 20 + i units straight ahead
            // along z, e.g. 20 for Level1.
            levelClass.parkingPosition = new Vector3(0, 0, 20 + i);
        }

        UserInterface ui = add<UserInterface>("UI", scene.transform);
        ui.transitionPanel = add<TransitionPanel>("Transition", ui.transform, false);
        // UserInterface keys flagSprites by sprite name, so this one flag serves the default
        // language en.
        ui.flags = new[] { new Sprite { name = "en" } };
        // Indexed by ScreenName: Titlescreen 0, Garage 1, Game 2, each filled below as its screen
        // is built.
        ui.screens = new GameObject[3];

        Transform title = (ui.screens[0] = node("Titlescreen", ui.transform, false)).transform;
        GameObject menu = ui.titlePanel = node("Menu", title, false);
        LevelSelect select = add<LevelSelect>("LevelSelect", title, false);
        ui.levelSelect = select.gameObject;
        Settings settings = add<Settings>("Settings", title, false);
        button("Play", menu.transform, () => ui.goToPanel(select.gameObject));
        button("Settings", menu.transform, () => ui.goToPanel(settings.gameObject));

        select.packsObject = node("Packs", select.transform);
        // Pack is the inactive template the table copies; components added to it here are carried
        // into every copy.
        select.packsTable = table("Table", select.packsObject.transform, "Pack");
        PackButton pack = select.packsTable.element.AddComponent<PackButton>();
        pack.gameObject.AddComponent<Button>();
        pack.title = text("Title", pack.transform);
        pack.locked = new[] { node("Locked", pack.transform) };
        pack.free = new[] { node("Free", pack.transform) };
        button("Back", select.packsObject.transform, () => ui.goToPanel(menu));
        select.levelsObject = node("Levels", select.transform, false);
        select.levelsTable = table("Table", select.levelsObject.transform, "Level");
        LevelButton level = select.levelsTable.element.AddComponent<LevelButton>();
        level.gameObject.AddComponent<Button>();
        level.title = text("Title", level.transform);
        level.locked = new[] { node("Locked", level.transform) };
        level.free = new[] { node("Free", level.transform) };
        level.stars = table("Stars", level.transform, "Star");
        // The 3 travels into every level copy, whose Stars table makes three stars when that copy
        // wakes.
        level.stars.number = 3;
        CustomToggleElements star = level.stars.element.AddComponent<CustomToggleElements>();
        star.onObject = node("Full", star.transform);
        star.offObject = node("Empty", star.transform);
        level.unlockButton = node("Unlock", level.transform, false);
        button("Back", select.levelsObject.transform, select.backToPanels);

        Transform panel = settings.transform;
        settings.musicToggle = add<Toggle>("Music", panel);
        settings.soundToggle = add<Toggle>("Sound", panel);
        // Toggle order Wheel, Arrows and Left, Right matches the steerType and steerPosition
        // indexes GameController uses for controls and sides.
        settings.controlToggles = group("Control", panel, "Wheel", "Arrows");
        settings.positionToggles = group("Position", panel, "Left", "Right");
        settings.sensitivityControl = add<Slider>("Sensitivity", panel);
        settings.languageButton = add<SimpleContainerButton>("Language", panel);
        settings.languageButton.icon = add<Image>("Flag", settings.languageButton.transform);
        settings.languageButton.title = text("Name", settings.languageButton.transform);
        button("Reset", panel, settings.resetProgress);
        button("Back", panel, () => ui.goToPanel(menu));

        Garage garage = add<Garage>("Garage", ui.transform, false);
        ui.screens[1] = garage.gameObject;
        garage.playerCar = garageCar;
        garage.garageObject = garageObject;
        panel = (garage.menuPanel = node("Menu", garage.transform, false)).transform;
        garage.leftButton = button("Left", panel, null);
        garage.rightButton = button("Right", panel, null);
        garage.playButton = button("Play", panel, null);
        garage.buyButton = button("Buy", panel, null);
        garage.buyLabel = text("Label", garage.buyButton.transform);
        garage.speedFill = add<Image>("Speed", panel);
        garage.nosFill = add<Image>("Nos", panel);
        garage.handlingFill = add<Image>("Handling", panel);
        garage.specialHudLife = node("Life", panel);
        garage.specialTextLife = text("Text", garage.specialHudLife.transform).gameObject;
        garage.specialHudTime = node("Time", panel);
        garage.specialTextTime = text("Text", garage.specialHudTime.transform).gameObject;
        // Returns to the title screen with the level select already open, through changeScreen's
        // panel argument.
        button("Back", panel, () => ui.changeScreen(ScreenName.Titlescreen, select.gameObject));

        GameHud hud = add<GameHud>("Game", ui.transform, false);
        ui.screens[2] = hud.gameObject;
        hud.playerCar = gameCar;
        hud.gameContainer = gameContainer;
        panel = (hud.hudPanel = node("Hud", hud.transform)).transform;
        hud.heartLabel = text("Hearts", panel);
        hud.timeLabel = text("Time", panel);
        hud.parkingBar = add<ParkingBar>("ParkingBar", panel);
        hud.parkingBar.progressBar = add<Slider>("Progress", hud.parkingBar.transform);
        hud.parkingBar.countDownObject = node("Countdown", hud.parkingBar.transform);
        hud.parkingBar.timerLabel = text("Timer", hud.parkingBar.countDownObject.transform);
        GameController controller = add<GameController>("Controls", panel);
        // GameController.mUpdate shows controls[steerType] and moves every control under
        // sides[steerPosition].
        controller.sides = new[] { node("Left", controller.transform).transform, node("Right", controller.transform).transform };
        controller.controls = new[] { node("Wheel", controller.transform), node("Arrows", controller.transform) };
        GameObject pause = add<PausePanel>("Pause", hud.transform, false).gameObject;
        button("Pause", panel, () => ui.goToPanel(pause));
        button("Resume", pause.transform, () => ui.goToPanel(hud.hudPanel));
        button("Abandon", pause.transform, hud.clickAbandonLevel);
        HitContinuePanel fail = add<HitContinuePanel>("Fail", hud.transform, false);
        hud.failPanel = fail.gameObject;
        fail.adsButton = button("Video", fail.transform, hud.clickContinueForFree);
        button("Leave", fail.transform, hud.clickContinueFromFail);
        button("Restart", fail.transform, hud.restartClick);
        button("Menu", fail.transform, hud.menuClick);
        panel = (hud.completePanel = node("Complete", hud.transform, false)).transform;
        hud.starsObjects = new[] { node("Star1", panel), node("Star2", panel), node("Star3", panel) };
        button("Next", panel, hud.clickContinueFromWin);
        button("Restart", panel, hud.restartClick);
        button("Menu", panel, hud.menuClick);
        button("Levels", panel, hud.levelClick);
        button("Garage", panel, hud.garageClick);
        hud.blackScreen = node("Black", hud.transform, false);

        panel = (ui.storePanel = node("Store", ui.transform, false)).transform;
        ItemButtonStore item = add<ItemButtonStore>("Item", panel);
        item.currencyLabel = text("Currency", item.transform);
        item.localPriceLabel = text("Price", item.transform);
        item.icon = add<ImageArray>("Icon", item.transform);
        item.icon.gameObject.AddComponent<Image>();
        item.icon.sprites = new[] { new Sprite { name = "diamonds" }, new Sprite { name = "chest" } };
        item.bottomText = node("Caption", item.transform);
        item.videoText = node("VideoCaption", item.transform, false);
        PurchaseFailed failed = add<PurchaseFailed>("PurchaseFailed", panel, false);
        button("Cancel", failed.transform, failed.clickCancel);
        button("Close", panel, () => ui.goToPanel(garage.menuPanel));

        // Waking runs every Awake, which sets each singleton's Instance; the following step is the
        // first frame, where UserInterface's Start opens the title screen.
        scene.SetActive(true);
        Time.step(FRAME, scene);
        return scene;
    }

    static GameObject node(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        // Parent is set before the active state, so under the still inactive root nothing wakes
        // here, even when active is true.
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Returns the component, not the object; callers reach the object through .gameObject when
    /// they need it.
    /// </summary>
    static T add<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        return node(name, parent, active).AddComponent<T>();
    }

    static Text text(string name, Transform parent)
    {
        return add<Text>(name, parent);
    }

    /// <summary>
    /// A null click adds no listener, so a press on that button invokes nothing from here; the
    /// object, not the Button, is returned because callers store buttons as GameObjects.
    /// </summary>
    static GameObject button(string name, Transform parent, Action click)
    {
        Button b = add<Button>(name, parent);
        if (click != null)
            b.onClick.AddListener(click);
        return b.gameObject;
    }

    /// <summary>
    /// The element child is an inactive template; UIDynamicTable adds its copies beside it under
    /// the table, named with a 1-based suffix, e.g. Pack1, Pack2.
    /// </summary>
    static UIDynamicTable table(string name, Transform parent, string element)
    {
        UIDynamicTable table = add<UIDynamicTable>(name, parent);
        table.element = node(element, table.transform, false);
        return table;
    }

    static Toggle[] group(string name, Transform parent, params string[] names)
    {
        ToggleGroup group = add<ToggleGroup>(name, parent);
        // ToArray runs the lambda at once, in the order of names; left lazy, the toggles would be
        // made only on enumeration, and again on each one.
        return names.Select(n =>
        {
            Toggle toggle = add<Toggle>(n, group.transform);
            toggle.group = group;
            return toggle;
        }).ToArray();
    }

    /// <summary>
    /// Fourteen hidden skins, matching the 14 boughtCars slots; PlayerCar.mUpdate shows the one at
    /// currentCar, so Car1 is index 0.
    /// </summary>
    static PlayerCar car(Transform parent)
    {
        PlayerCar car = add<PlayerCar>("Car", parent);
        car.skins = new GameObject[14];
        for (int i = 0; i < car.skins.Length; i++)
        {
            car.skins[i] = node("Car" + (i + 1), car.transform, false);
            car.skins[i].AddComponent<EVP.RigidbodyPause>();
        }
        return car;
    }
}
