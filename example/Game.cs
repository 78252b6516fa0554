// Does the engine's part for the scripts in src/: builds each scene's objects in code as the
// editor's inspector sets them, runs the frames (50 a second) and passes on the player's input,
// one command a line on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Filled by Make during each Build. It holds the objects made with show true, which are
    /// activated only once the whole scene exists.
    /// </summary>
    static List<GameObject> shown;

    static void Main()
    {
        // Load calls Build, which prints "Scene 00_MainMenu"; the first frame then runs the menu
        // scripts' Start.
        Start("00_MainMenu");
        string line;
        // The loop ends at the end of standard input, or as soon as a script calls
        // Application.Quit, which sets Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Starts the game afresh in the given scene, with the time scale restored, and runs its
    /// first frame.
    /// </summary>
    public static void Start(string scene)
    {
        Time.timeScale = 1;
        Engine.quit = false;
        // This must be set before Load, because Engine.Load hands the scene name to this delegate
        // to create the objects.
        Engine.build = Build;
        Engine.Load(scene);
        // One 0.02 s frame, so each new script gets Start before any command arrives.
        Engine.Frame(0.02f);
    }

    public static void Command(string line)
    {
        // Runs of spaces give no empty words. A blank line gives no words at all, so
        // FirstOrDefault is null and falls to the unknown-command branch.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "click":
                // A missing second word throws IndexOutOfRangeException; an unknown name throws
                // from Find. A found object without a Button gives null here.
                Button button = Find(words[1]).GetComponent<Button>();
                // A locked button is reported instead of clicked, so its listeners never run.
                if (button.interactable)
                {
                    button.onClick.Invoke();
                }
                else
                {
                    Console.WriteLine(words[1] + " is locked");
                }
                break;
            case "key":
                // The key counts as released for exactly one frame, so GetKeyUp is true only
                // during that frame. Names that are not KeyCode members, which here means anything
                // but Escape, throw.
                Input.released = Enum.Parse<KeyCode>(words[1]);
                Engine.Frame(0.02f);
                Input.released = null;
                break;
            case "slide":
                // The slider setter fires onValueChanged only when the value differs from the
                // current one. Repeating the same "slide" therefore does nothing.
                Find("SpeedSlider").GetComponent<Slider>().value = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
            case "hit":
                // The first object's scripts receive a collision whose gameObject is the second
                // object, as if the two had touched.
                Find(words[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Find(words[2]) });
                break;
            case "enter":
                // As with "hit", but as a trigger: the Collider passed carries the second object,
                // and the receiving scripts read it as the other party.
                Find(words[1]).SendMessage("OnTriggerEnter", new Collider { gameObject = Find(words[2]) });
                break;
            case "wait":
                // Seconds become frames at 50 a second, rounded: "wait 0.02" runs 1 frame and
                // "wait 2.5" runs 125. Zero or negative values run none. The loop stops early if a
                // script quits.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 50); i > 0 && !Engine.quit; i--)
                {
                    Engine.Frame(0.02f);
                }
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Engine.Load clears the list on every scene change, so only the current scene's objects can
    /// be found. The first match wins when names repeat.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    static void Show()
    {
        Console.WriteLine(Engine.scene);
        foreach (GameObject o in Engine.objects)
        {
            // Position and facing print through Vector3.ToString with two decimals. The extra
            // fields appear only for the UI components the object has.
            Console.WriteLine($"{o.name} {(o.activeSelf ? "shown" : "hidden")} at {o.transform.position} facing {o.transform.forward}"
                + (o.GetComponent<Image>() is Image image ? " fill " + image.fillAmount : "")
                + (o.GetComponent<Text>() is Text text ? " text " + text.text : "")
                + (o.GetComponent<Slider>() is Slider slider ? " value " + slider.value : "")
                + (o.GetComponent<Button>() is Button button ? (button.interactable ? " open" : " locked") : ""));
        }
    }

    /// <summary>
    /// Makes the scene's objects with their fields set, then makes active the ones shown, as a
    /// loaded scene is.
    /// </summary>
    static void Build(string scene)
    {
        // The tests count these lines to tell how many times a scene was built.
        Console.WriteLine("Scene " + scene);
        shown = new List<GameObject>();
        // An unknown name builds nothing, but the scene name is still printed and set.
        switch (scene)
        {
            case "00_MainMenu":
                MainMenu();
                break;
            case "01_TrainSelection":
                TrainSelection();
                break;
            case "XX_GamePlay":
                GamePlay();
                break;
            case "OO_GameOver":
                GameOverScene();
                break;
        }
        // Every shown object is activated before any OnEnable runs, so an OnEnable that looks for
        // other objects finds them active. AddComponent ran while the objects were inactive, so it
        // sent no OnEnable of its own.
        shown.ForEach(o => o.activeSelf = true);
        shown.ForEach(o => o.SendMessage("OnEnable"));
    }

    static GameObject Make(string name, bool show = true, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (show)
        {
            shown.Add(o);
        }
        return o;
    }

    /// <summary>
    /// The object this makes is always in the shown list.
    /// </summary>
    static T Make<T>(string name) where T : Component, new() => Make(name).AddComponent<T>();

    /// <summary>
    /// Button objects are always shown; interactable false only locks them.
    /// </summary>
    static Button Make(string name, Action click, bool interactable = true)
    {
        Button button = Make<Button>(name);
        button.interactable = interactable;
        button.onClick.AddListener(click);
        return button;
    }

    static void MainMenu()
    {
        GameObject menu = Make("MainMenu");
        MainMenuManager m = menu.AddComponent<MainMenuManager>();
        m.BtnAudioSrc = menu.AddComponent<AudioSource>();
        Make("Play", m.PlayBtn);
        Make("Quit", m.Quit);
        Make("Yes", () => m.Exit_Panel_Button_Pressed(true));
        Make("No", () => m.Exit_Panel_Button_Pressed(false));
        Make("MoreApps", m.MoreApps);
        Make("RateUs", m.RateUs);
        Make("Facebook", m.FB);
        Make("Twitter", m.Twitter);
        m.AdBtn = Make("RemoveAds", m.AdsPuchase).gameObject;
        // Both panels start hidden and are left for the menu script to switch on.
        m.LoadingPanel = Make("LoadingPanel", false);
        m.ExitPanel = Make("ExitPanel", false);
        m.LoadingPanelBar = Make<Image>("LoadingBar");
    }

    static void TrainSelection()
    {
        GameObject train = Make("Train");
        SelectionCamera camera = Make<SelectionCamera>("Camera");
        // The train stands at the origin, so the camera starts 8 units behind it on z.
        camera.transform.position = new Vector3(0, 2, -8);
        camera.target = train.transform;
        camera.RotateSpeed = 10;
        GameObject panel = Make("LevelPanel");
        LevelSelection levels = panel.AddComponent<LevelSelection>();
        panel.AddComponent<_DataManager>();
        levels.BtnAudioSrc = panel.AddComponent<AudioSource>();
        // The arrays have room for exactly the ten level buttons made below. Each button starts
        // locked with its lock image shown, leaving the level script to open them.
        levels.btn_levels = new Button[10];
        levels.btn_lockImg = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // The copy gives each lambda its own index, 0 for Level1 up to 9 for Level10.
            // Capturing i itself would pass 10 from every button.
            int level = i;
            levels.btn_levels[i] = Make("Level" + (i + 1), () => levels.Select_Level(level), false);
            levels.btn_lockImg[i] = Make("Lock" + (i + 1));
        }
        Make("Select", levels.OnSelectPress);
        Make("Back", levels.On_Back_Pressed);
        levels.LoadingPanel = Make("LoadingPanel", false);
        levels.LoadingPanelBar = Make<Image>("LoadingBar");
    }

    static void GamePlay()
    {
        // Tagged Player, so other scripts can pick the train out by its tag.
        GameObject train = Make("Train", true, "Player");
        train.AddComponent<SWS.splineMove>();
        TrainController controller = train.AddComponent<TrainController>();
        Fuelbar fuel = train.AddComponent<Fuelbar>();
        train.AddComponent<AudioSource>();
        controller.TrainSpeedSlider = Make<Slider>("SpeedSlider");
        controller.TrainSpeedText = Make<Text>("SpeedText");
        fuel.fuelBar = Make<Image>("FuelBar");
        fuel.FuelConsumptionFactor = 0.02f;
        // Props and enemies stand at fixed points along z, ahead of the train, which starts at the
        // origin facing +z.
        Make("FuelStation", true, "FuelRefill").transform.position = new Vector3(0, 0, 300);
        Make("Gangster1", true, "Enemy").AddComponent<Distance>().transform.position = new Vector3(3, 0, 40);
        Make("Gangster2", true, "Enemy").AddComponent<Distance>().transform.position = new Vector3(-3, 0, 90);
        Make("Heli", true, "Heli").AddComponent<ClosePath>().transform.position = new Vector3(0, 30, 0);
        GameObject car = Make("Car", true, "traffic");
        car.transform.position = new Vector3(10, 0, 0);
        car.AddComponent<SWS.splineMove>().speed = 5;
        TireRotation tires = car.AddComponent<TireRotation>();
        tires.wheels = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            tires.wheels[i] = Make("Wheel" + (i + 1)).transform;
        }
        GameObject menu = Make("PauseMenu");
        Pause pause = menu.AddComponent<Pause>();
        pause.BtnAudioSrc = menu.AddComponent<AudioSource>();
        // Hidden at build time; the pause script shows it.
        pause.PausePanel = Make("PausePanel", false);
        Make("Pause", pause.Pauseclicked);
        Make("Resume", pause.Resume);
        Make("Restart", pause.Restart);
        Make("Home", pause.Home);
    }

    static void GameOverScene()
    {
        GameObject o = Make("GameOver");
        GameOver gameOver = o.AddComponent<GameOver>();
        o.AddComponent<_DataManager>();
        gameOver.BtnAudioSrc = o.AddComponent<AudioSource>();
        // The dialogs are indexed in this order: LevelComplete, TimeUp, then OutOfGas.
        gameOver.Dialogues = new[] { Make("LevelComplete", false), Make("TimeUp", false), Make("OutOfGas", false) };
        gameOver.NextButton = Make("Next", gameOver.Next).gameObject;
        Make("Restart", gameOver.Restart);
        Make("Home", gameOver.Home);
        gameOver.LoadingPanel = Make("LoadingPanel", false);
        gameOver.LoadingPanelBar = Make<Image>("LoadingBar");
    }
}
