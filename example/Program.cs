// The host's part: builds the scene the scripts expect, runs 60 frames a second and turns typed commands
// into a player's taps and button clicks.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds one scene and prints its state, then runs each line of standard input as a command and
// prints the state again, until input ends or the game asks to quit. Scene creates the objects and
// scripts a loaded scene would hold and fills their serialized fields by reflection. Run turns a
// command into frames, a tap or a menu call. Frame advances 1/60 s and raises the one physics
// event the game gets, a tile leaving the Bottom trigger.
var scene = new Scene();
Console.WriteLine(scene.State());
// Quit is checked before ReadLine, so no line is read after a command makes the game quit.
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
    // A wait or tap without a number, a number that does not parse, or a tap index past the last
    // tile throws inside Run, and the help is printed instead of ending the loop.
    try { Console.WriteLine(scene.Run(line)); }
    catch (Exception) { Console.WriteLine(Scene.Help); }
}
Console.WriteLine(Application.quitRequested ? "The game quit." : "End of input.");

public class Scene
{
    public const string Help = "commands: play, wait SECONDS, tap N, video, restart, menu, exit";
    public readonly GameObject background, startMenu, loadingPage, menu, bScore;
    public readonly Text score, menuScore, best;
    public readonly Button video;
    public readonly AudioSource scream, fail, spring;
    public readonly Transform plain, edible, spinner;
    public readonly EventSystem events;
    public readonly SC_SpriteSpawner spawner;
    public readonly SC_InGameMenu inGameMenu;
    readonly GameObject bottom;

    public Scene()
    {
        // Clears any earlier scene, so Tiles and Frame, which search the whole scene, see only
        // this scene's tiles.
        Engine.NewScene();
        background = new GameObject("Background");
        startMenu = new GameObject("StartMenu");
        score = new GameObject("Score").AddComponent<Text>();
        events = new GameObject("EventSystem").AddComponent<EventSystem>();
        events.gameObject.AddComponent<DragDistance>();
        spinner = new GameObject("Spinner").AddComponent<SC_Rotator>().transform;
        loadingPage = new GameObject("LoadingPage");
        scream = new GameObject("Scream").AddComponent<AudioSource>();
        fail = new GameObject("FailSound").AddComponent<AudioSource>();
        spring = new GameObject("Spring").AddComponent<AudioSource>();
        menu = new GameObject("InGameMenu");
        // Engine skips inactive objects, so the SC_InGameMenu added to this object below gets no
        // Start or Update until the menu is activated.
        menu.SetActive(false);
        video = new GameObject("Video").AddComponent<Button>();
        menuScore = new GameObject("MenuScore").AddComponent<Text>();
        bScore = new GameObject("BestScore");
        bScore.SetActive(false);
        best = bScore.AddComponent<Text>();
        // Prefab templates stay out of the scene, so Tiles never lists them; the tests replace
        // picks to force one kind of tile.
        plain = Tile(false);
        edible = Tile(true);
        spawner = new GameObject("Spawner").AddComponent<SC_SpriteSpawner>();
        spawner.picks = new[] { plain, edible };
        inGameMenu = menu.AddComponent<SC_InGameMenu>();
        bottom = new GameObject("Bottom");
        // All fields are set here, before the first frame, which is when Engine calls each
        // script's Start.
        Set(startMenu.AddComponent<SC_StartMenu>(), ("bg", background), ("startMenu", startMenu));
        Set(loadingPage.AddComponent<SC_LoadingPage>(), ("scream", scream), ("bg", background), ("scoreT", score));
        // Needs the SC_LoadingPage added on the line above to exist already.
        Set(spawner, ("tilePrefab", plain), ("loadingPage", loadingPage.GetComponent<SC_LoadingPage>()), ("scoreText", score),
            ("inGameMenu", menu), ("bg", background), ("failSound", fail), ("spring", spring), ("menuSc", inGameMenu));
        Set(inGameMenu, ("video", video), ("scoreT", menuScore), ("bScoreT", best), ("spawner", spawner), ("bg", background),
            ("startMenu", startMenu), ("selfMenu", menu), ("bScore", bScore));
        Set(bottom.AddComponent<SC_Bottom>(), ("spawner", spawner));
    }

    static Transform Tile(bool isEdable)
    {
        var tile = Engine.Prefab("Tile");
        tile.AddComponent<SC_Tile>().isEdable = isEdable;
        tile.AddComponent<Collider2D>();
        return tile.transform;
    }

    /// <summary>Fills [SerializeField] fields, as the engine does when it loads a scene.</summary>
    static void Set(object script, params (string name, object value)[] fields)
    {
        // A name that matches no field makes GetField return null and SetValue throw, so a renamed
        // field stops the Scene from being built.
        foreach (var (name, value) in fields)
            script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    /// <summary>The tiles, top first.</summary>
    public SC_Tile[] Tiles() => Component.FindObjectsOfType<SC_Tile>().OrderByDescending(t => t.transform.position.y).ToArray();

    /// <summary>One frame; then each tile that rose past the Bottom trigger's top edge (y -5) leaves it.</summary>
    void Frame()
    {
        // Tiles made during this frame have no entry here, so their first frame never counts as
        // leaving.
        var before = Component.FindObjectsOfType<SC_Tile>().ToDictionary(t => t, t => t.transform.position.y);
        Engine.Frame(1 / 60f);
        // Only a move from y -5 or below to above -5 counts, for example -5.02 to -4.95; a tile
        // destroyed or deactivated during the frame is not found and sends nothing.
        foreach (var t in Component.FindObjectsOfType<SC_Tile>())
            if (before.TryGetValue(t, out var y) && y <= -5 && t.transform.position.y > -5)
                bottom.SendMessage("OnTriggerExit2D", t.GetComponent<Collider2D>());
    }

    public string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "play": if (startMenu.activeSelf) { startMenu.SetActive(false); spawner.Reset(); } break;
            // Seconds are rounded to whole frames: 1.5 gives 90, 0.017 gives 1, and 0.005 gives
            // none.
            case "wait": for (var i = (int)Math.Round(float.Parse(words[1]) * 60); i > 0; i--) Frame(); break;
            // Index 0 is the highest tile, since Tiles sorts by y descending.
            case "tap": Tiles()[int.Parse(words[1])].gameObject.SendMessage("OnMouseDown"); break;
            case "video": if (menu.activeSelf && video.interactable) inGameMenu.OnStartVideo(); break;
            case "restart": if (menu.activeSelf) inGameMenu.OnRestart(); break;
            case "menu": if (menu.activeSelf) inGameMenu.OnMenu(); break;
            case "exit": if (menu.activeSelf) inGameMenu.OnExit(); break;
            default: return Help;
        }
        return State();
    }

    public string State()
    {
        var shown = new[] { background, startMenu, loadingPage, menu, bScore }.Where(g => g.activeSelf && (g != bScore || menu.activeSelf)).Select(g => g.name);
        var tiles = Tiles().Select((t, i) => $"\n  {i}: x {t.transform.position.x:0.###}, y {t.transform.position.y:0.##}{(t.isEdable ? " edible" : "")}");
        // Time.time is scaled time, so the printed time stops while the time scale is 0.
        return $"time {Time.time:0.##} s, score \"{score.text}\", speed {spawner.runtimeSpeed:0.#}{(spawner.isPaused ? ", paused" : "")}" +
            $"\nshown: {string.Join(", ", shown)}\nmenu: \"{menuScore.text.Replace("\n", "\\n")}\", \"{best.text}\", video {(video.interactable ? "on" : "off")}" +
            $"\nspinner {spinner.eulerAngles.z:0.#} degrees, drag threshold {events.pixelDragThreshold} px\ntiles:{string.Concat(tiles)}";
    }
}
