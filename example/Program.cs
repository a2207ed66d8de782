// The engine's host part for this game: builds each scene in code from the scripts of src/, wires
// their fields as a scene would, and runs the frames of the engine's stand-in from typed lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

// Since told starts empty, this first Changes prints every key of the Menu scene.
Game game = new Game(args.Length > 0 ? args[0] : "save");
Console.Write(game.Changes());
// The loop ends at the end of input, or once Application.Quit has run during a step.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
    try
    {
        game.Step(line);
    }
    catch (Exception e)
    {
        // A failing line, such as an unknown key name or a missing object, only prints its
        // message, and then the next line is read.
        Console.WriteLine("error: " + e.Message);
    }
    Console.Write(game.Changes());
}

public class Game
{
    /// <summary>
    /// Each key line is one frame of this many seconds.
    /// </summary>
    const float frameLength = 0.1f;
    /// <summary>
    /// Load picks the builder by index (0 the menu, 5 the cutscene, any other an area), and area
    /// n's next scene is entry n + 1, so Area4 leads to Cutscene.
    /// </summary>
    static readonly string[] scenes = { "Menu", "Area1", "Area2", "Area3", "Area4", "Cutscene" };
    public string scene;
    /// <summary>
    /// The values printed by the last Changes call; only keys that are new or differ from these get
    /// printed.
    /// </summary>
    Dictionary<string, string> told = new Dictionary<string, string>();

    public Game(string dataFolder)
    {
        // The scripts add "\\SaveData..." to this path, so it ends with a separator to keep the save
        // inside the folder.
        Application.persistentDataPath = Path.GetFullPath(dataFolder) + Path.DirectorySeparatorChar;
        // The flag is static, so it is cleared in case an earlier Game quit.
        Application.quitRequested = false;
        Load("Menu");
    }

    /// <summary>
    /// Gives the first object of exactly this name, in the order objects were made, and throws when
    /// there is none.
    /// </summary>
    public GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    public T Find<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Throws in the menu and the cutscene, which have no Gifty_Move.
    /// </summary>
    Gifty_Move Player => Engine.objects.Select(o => o.GetComponent<Gifty_Move>()).First(gifty => gifty != null);

    // One typed line: the keys held in one frame, "wait SECONDS", "touch NAME", "leave NAME" or
    // "click METHOD [ARG]".
    public void Step(string line)
    {
        // An empty line has no words, so the default case runs a frame with no keys held.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "wait":
                // The frame count is the seconds divided by 0.1, rounded: "wait 1.8" runs 18
                // keyless frames and "wait 0.04" runs none.
                for (int frame = 0; frame < Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / frameLength); frame++) Frame();
                break;
            case "touch":
                // Calls the handler directly, so no frame runs and no time passes.
                Player.OnTriggerEnter(Find<Collider>(words[1]));
                break;
            case "leave":
                Player.OnTriggerExit(Find<Collider>(words[1]));
                break;
            case "click":
                // Takes the first behaviour, by object order and then component order, that has a
                // public method of this name.
                MonoBehaviour target = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).First(b => b.GetType().GetMethod(words[1]) != null);
                // A third word becomes the single string argument. DoNotWrapExceptions lets the
                // method's own exception out, so the tests see a FormatException rather than a
                // TargetInvocationException.
                target.GetType().GetMethod(words[1]).Invoke(target, BindingFlags.DoNotWrapExceptions, null, words.Length > 2 ? new object[] { words[2] } : null, null);
                // A click runs no frame, so a scene that the method asked for loads at once.
                LoadRequested();
                break;
            default:
                Frame(words.Select(word => Enum.Parse<KeyCode>(word, true)).ToArray());
                break;
        }
    }

    /// <summary>
    /// A scene asked for in this frame loads before the next line is read, and its behaviours start
    /// on the following frame.
    /// </summary>
    void Frame(params KeyCode[] keys)
    {
        Engine.Frame(frameLength, keys);
        LoadRequested();
    }

    void LoadRequested()
    {
        if (SceneManager.requested != null) Load(SceneManager.requested);
    }

    void Load(string name)
    {
        // Cleared so that the request is not loaded again after later frames; an unknown name
        // throws before Engine.Clear, which leaves the current scene in place.
        SceneManager.requested = null;
        int index = Array.IndexOf(scenes, name);
        if (index < 0) throw new ArgumentException("no scene " + name);
        // Time, Input and Screen are static and carry over into the new scene.
        Engine.Clear();
        scene = name;
        if (index == 0) Menu();
        else if (index == 5) Cutscene();
        else Area(index);
    }

    // What changed since the last call: the scene, objects shown or hidden, texts, the player's
    // position, materials, animator states, the screen, and the sounds played.
    public string Changes()
    {
        Dictionary<string, string> now = new Dictionary<string, string>
        {
            ["scene"] = scene,
            ["screen"] = $"{Screen.width}x{Screen.height}, full screen {Screen.fullScreen}",
        };
        List<string> sounds = new List<string>();
        foreach (GameObject o in Engine.objects)
        {
            // Besides this key, an object gets one key for each kind below that it has, such as
            // "Floor material".
            now[o.name] = o.activeSelf ? "shown" : "hidden";
            if (o.GetComponent<Gifty_Move>() != null) now[o.name + " position"] = o.transform.position.ToString();
            if (o.GetComponent<Text>() is Text text) now[o.name + " text"] = text.text;
            if (o.GetComponent<Renderer>() is Renderer renderer) now[o.name + " material"] = $"{renderer.material.name} {renderer.material.mainTextureScale}";
            // An animator that has not yet played anything has a null state, which fails the
            // pattern, so it adds no key.
            if (o.GetComponent<Animator>()?.state is string state) now[o.name + " animator"] = state;
            foreach (AudioSource source in o.GetComponents<AudioSource>())
            {
                // Sounds are drained on each call and not compared with told, so each play prints
                // once and a clip played twice prints twice.
                sounds.AddRange(source.played.Select(clip => $"{o.name} plays {clip.name}"));
                source.played.Clear();
            }
        }
        // Keys of objects that are gone after a scene load are absent from now, so nothing is
        // printed for them.
        List<string> changes = now.Where(pair => !told.TryGetValue(pair.Key, out string value) || value != pair.Value).Select(pair => $"{pair.Key}: {pair.Value}").ToList();
        told = now;
        return string.Concat(changes.Concat(sounds).Select(change => change + "\n"));
    }

    /// <summary>
    /// Making a GameObject adds it to Engine.objects; the children of a hidden object are inactive
    /// in the hierarchy too.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool shown = true, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.SetParent(parent.transform);
        o.SetActive(shown);
        return o;
    }

    // An object that the player walks into, with the bubble shown while the player is there.
    static GameObject Trigger(string name, string tag, string bubble)
    {
        GameObject o = Make(name, null, true, tag);
        o.AddComponent<Collider>();
        // The bubble starts hidden; a null bubble, as for the portal, makes no child.
        if (bubble != null) Make(bubble, o, false);
        return o;
    }

    static void Menu()
    {
        // Each frame runs their Starts, and then their Updates, in this order.
        GameObject menu = Make("Menu");
        menu.AddComponent<CreateSaveDataFiles>();
        MainMenu mainMenu = menu.AddComponent<MainMenu>();
        mainMenu.area1 = scenes[1];
        mainMenu.area2 = scenes[2];
        mainMenu.area3 = scenes[3];
        mainMenu.area4 = scenes[4];
        menu.AddComponent<BtnLoadScene>();
    }

    static void Cutscene()
    {
        VideoPlayer video = Make("Video").AddComponent<VideoPlayer>();
        // The length is in seconds: at 0.1 s a frame, the video reaches its end on its 30th frame.
        video.length = 3;
        Cutscene_End end = video.gameObject.AddComponent<Cutscene_End>();
        end.videoPlayerObj = video;
        end.sceneString = "Menu";
    }

    static void Area(int number)
    {
        GameObject player = Make("Player");
        Renderer body = Make("Body", player).AddComponent<Renderer>();
        body.transform.localScale = new Vector3(0.1587569f, 0.1587569f, 0.1587569f);
        Gifty_Move gifty = player.AddComponent<Gifty_Move>();
        gifty.speed = 2;
        gifty.body = body;
        // The tests expect walking to cycle Idle, Walk1, Walk2, Walk3 and then Idle again.
        gifty.walkingAnims = new[] { "Idle", "Walk1", "Walk2", "Walk3" }.Select(name => new Material { name = name }).ToArray();
        gifty.numOfAnims = 3;
        body.material = gifty.walkingAnims[0];
        gifty.bodyMesh = player.AddComponent<Animator>();
        // While disabled it gets no Start or Update, but Play still records the state that Changes
        // prints.
        gifty.bodyMesh.enabled = false;
        gifty.analyzeMat = new Material { name = "Analyze" };
        gifty.analyzeTime = new AudioClip { name = "AnalyzeTime" };
        gifty.nextArea = scenes[number + 1];
        // This source is shared by the player, the item and Line2, so their clips print as "Player
        // plays ...".
        AudioSource voice = player.AddComponent<AudioSource>();

        PauseMenu pause = Make("PauseMenu").AddComponent<PauseMenu>();
        pause.gifty = gifty;
        // The pause missions are children of this hidden screen, so they are inactive in the
        // hierarchy while it is hidden, but Changes still reports each one's own shown flag.
        pause.pauseScreen = Make("PauseScreen", null, false);

        GameObject floor = Make("Floor");
        // The tests expect a tiling of (5, 10), which is this scale's x and z times the (0.5, 0.5)
        // multiplier.
        floor.transform.localScale = new Vector3(10, 1, 20);
        floor.AddComponent<Renderer>().material = new Material { name = "Floor" };
        floor.AddComponent<AdjustTextureTiling>().tilingMultiplier = new Vector2(0.5f, 0.5f);

        // characters[i] is Character(i + 1), and only the first starts shown; the missions are
        // built the same way.
        GameObject[] characters = Enumerable.Range(1, 3).Select(i => Make("Character" + i, null, i == 1)).ToArray();
        Animator missionPanel = Make("MissionPanel").AddComponent<Animator>();
        GameObject[] missions = Enumerable.Range(1, 3).Select(i => Make("Mission" + i, missionPanel.gameObject, i == 1)).ToArray();
        GameObject[] pauseMissions = Enumerable.Range(1, 3).Select(i => Make("PauseMission" + i, pause.pauseScreen, i == 1)).ToArray();

        // Every line is a hidden child of this hidden panel, so a line's scripts run only once
        // both the line and the panel are shown.
        GameObject panel = Make("DialoguePanel", null, false);
        AudioSource typing = panel.AddComponent<AudioSource>();
        DialogueScript Line(string name, string fullText)
        {
            GameObject o = Make(name, panel, false);
            o.AddComponent<Text>();
            TypewriterEffect typewriter = o.AddComponent<TypewriterEffect>();
            typewriter.fullText = fullText;
            typewriter.soundObj = typing;
            typewriter.sound = new AudioClip { name = "Blip" };
            typewriter.pitchMin = 0.9f;
            typewriter.pitchMax = 1.1f;
            DialogueScript script = o.AddComponent<DialogueScript>();
            script.gifty = gifty;
            script.dialoguePanel = panel;
            script.pauseController = pause;
            return script;
        }
        void Opens(GameObject where, DialogueScript first)
        {
            StartDialogue start = where.AddComponent<StartDialogue>();
            start.gifty = gifty;
            start.dialoguePanel = panel;
            start.dText = first.gameObject;
            start.pauseController = pause;
        }

        PickupItem item = Trigger("Item", "Itemm", "PickupBub").AddComponent<PickupItem>();
        // Indexes 1 to 2 mean Character2 to Character3 and Mission2 to Mission3.
        item.oldCharacter = characters[1];
        item.newCharacter = characters[2];
        item.giftyAudio = voice;
        item.giftyPhrase = new AudioClip { name = "Phrase2" };
        item.missionPanel = missionPanel;
        item.oldMission = missions[1];
        item.newMission = missions[2];
        item.oldMissionPause = pauseMissions[1];
        item.newMissionPause = pauseMissions[2];

        GameObject portal = Trigger("Portal", "Portal", null);
        portal.SetActive(false);

        DialogueScript[] lines =
        {
            Line("Line1", $"Detective! Something went missing in area {number}."),
            Line("Line2", "I saw a shadow run past the fountain."),
            Line("Line3", "Bring me what it dropped by the bench."),
            Line("Line4", "The portal is open now. Go on!"),
        };
        // Chains Line1 through Line4; Line4 gets no next text.
        for (int i = 0; i < 3; i++)
        {
            lines[i].isThereNext = true;
            lines[i].nextText = lines[i + 1].gameObject;
        }
        lines[0].changesCharacter = true;
        lines[0].oldChar = characters[0];
        lines[0].newChar = characters[1];
        lines[1].playsAudioOnGifty = true;
        lines[1].giftyPhrase = new AudioClip { name = "Phrase1" };
        lines[1].giftySource = voice;
        lines[2].allowsPickOfItem = true;
        lines[2].pickupItem = item;
        lines[2].changesMission = true;
        lines[2].missionPanel = missionPanel;
        lines[2].oldMission = missions[0];
        lines[2].newMission = missions[1];
        lines[2].oldMissionPause = pauseMissions[0];
        lines[2].newMissionPause = pauseMissions[1];
        lines[3].isLast = true;
        lines[3].opensPortal = true;
        lines[3].portal = portal;
        // The tests expect finishing Area1's talk to write "1" as the save's first line.
        lines[3].areaNum = number.ToString();
        Opens(Trigger("Npc", "Npc", "TalkBub"), lines[0]);

        DialogueScript clue = Line("CrimeLine", "Footprints... they lead to the portal.");
        clue.isLast = true;
        Opens(Trigger("CrimeScene", "CrimeScene", "CrimeSceneBub"), clue);
    }
}
