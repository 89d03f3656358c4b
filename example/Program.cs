// The host's part, as the Unity engine plays it: builds the menu (build index 0) and the level (build
// index 1) in code, as the engine would load them, with blank placeholders for all art; then runs
// frames, delivers taps, presses the panels' buttons and prints what the screen shows.
// Usage: dotnet run --project example -- SEED [TAP ...]   (each TAP in seconds from the level's start)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays one scripted session against the game. It seeds the random source, registers the two scene
/// builders and loads the menu, presses Play, then steps frames of Step seconds while feeding
/// touches at the requested times. It logs each panel or Great as it appears and presses Next on a
/// win or Restart on a game over, at most once, then keeps stepping frames until the level scene
/// has been built again. The static fields below are filled only when Engine.Frame runs a scene
/// builder, so Main reads them only after such a frame. Main keeps its own reference to the first
/// MainGame so it can tell when a reload has replaced it.
/// </summary>
public static class Program
{
    /// <summary>
    /// Equal to the stub's Time.fixedDeltaTime, so with timeScale 1 each host frame runs exactly
    /// one FixedUpdate and physics step; tap times are turned into frame numbers with it.
    /// </summary>
    public const float Step = 0.02f;

    // Wide and high enough that the ball, rolling or jumping, always passes through.
    static readonly Vector3 Across = new Vector3(2f, 6f, 0.2f);

    // What the scene builders made last, for the host and the tests.
    public static MainMenu Menu;
    public static MainGame Game;
    public static Ball Ball;
    public static Cameras View;
    public static SpawnStack Track;

    public static void Main(string[] args)
    {
        // int.Parse throws if SEED is missing or not an integer; the same seed gives the same
        // sequence from UnityEngine.Random, and so the same run for the same taps.
        UnityEngine.Random.InitState(int.Parse(args[0]));
        // Each tap becomes a frame number, floor(seconds / Step + 0.001), parsed with the
        // invariant culture so "1.5" works in any locale; 1.5 s gives 75. The 0.001 keeps a float
        // quotient such as 74.99998 from dropping to 74.
        int[] taps = args.Skip(1).Select(tap => (int)Math.Floor(float.Parse(tap, CultureInfo.InvariantCulture) / Step + 1e-3)).ToArray();
        Engine.Scenes[0] = MenuScene;
        Engine.Scenes[1] = LevelScene;
        // LoadScene only marks the scene as pending; MenuScene runs at the start of the next
        // Engine.Frame, so Menu is null until then.
        SceneManager.LoadScene(0);
        Engine.Frame(Step);
        // Read after a frame, so the menu's Awake, Start and Update have already run.
        Console.WriteLine("Menu: level " + Menu.Level.text);
        Console.WriteLine("Play");
        Menu.Play();
        Engine.Frame(Step);
        // PrintTrack needs the level's objects, which a load builds only at the start of a frame,
        // so a frame is run after Play first.
        PrintTrack();

        // Kept because LevelScene assigns a new Game on every load; comparing against this copy
        // shows when a reload has happened.
        MainGame game = Game;
        // Panels active after the previous frame, so each appearance is printed once; a panel is
        // removed when hidden, so showing it again prints again.
        HashSet<GameObject> shown = new HashSet<GameObject>();
        bool pressed = false;
        // Frame numbers start at 1 so they match the tap numbers; the loop stops after a button
        // press or after 120 s, which is 6000 frames.
        for (int frame = 1; !pressed && frame * Step <= 120f; frame++)
        {
            // A tap is a touch that Began on its frame and Ended on the next; for a tap at frame
            // 75, frame 76 carries Ended. If two taps fall on consecutive frames, Began takes
            // precedence on the second one. Frames with no tap get no touches.
            TouchPhase[] phases = taps.Contains(frame) ? new[] { TouchPhase.Began } : taps.Contains(frame - 1) ? new[] { TouchPhase.Ended } : new TouchPhase[0];
            Input.touches = phases.Select(phase => new Touch { phase = phase }).ToArray();
            Engine.Frame(Step);
            // Every 50 frames is once per second of game time at Step 0.02.
            if (frame % 50 == 0)
            {
                PrintScreen(frame * Step + "s");
            }
            foreach (GameObject panel in new[] { game.NewRecord, game.LevelCompleted, game.Win, game.GameOver }.Concat(View.Greats))
            {
                if (!panel.activeSelf)
                {
                    shown.Remove(panel);
                }
                else if (shown.Add(panel))
                {
                    Console.WriteLine($"{frame * Step:0.00}s  [{panel.name}]");
                }
            }
            // Win is checked before GameOver, so if both are active, Next is pressed.
            if (game.Win.activeSelf)
            {
                Console.WriteLine("Next");
                game.Next();
                pressed = true;
            }
            else if (game.GameOver.activeSelf)
            {
                Console.WriteLine("Restart");
                game.Restart();
                pressed = true;
            }
        }
        if (pressed)
        {
            // Cleared so that a touch from the last loop frame is not seen again on every frame of
            // the reload.
            Input.touches = new Touch[0];
            // Runs frames until a load has run LevelScene again and replaced Game.
            while (Game == game)
            {
                Engine.Frame(Step);
            }
            PrintScreen("reloaded");
        }
    }

    static void PrintTrack()
    {
        Console.WriteLine("Track:");
        // FindGameObjectsWithTag returns only objects active in the hierarchy, so the inactive
        // templates made by LevelScene are left out and only their active copies are listed, in
        // order of z.
        foreach (GameObject o in new[] { "Stack", "Fork", "Cam", "Diamond", "Finished" }.SelectMany(GameObject.FindGameObjectsWithTag).OrderBy(o => o.transform.position.z))
        {
            // The Stack template is a unit box, so a segment's z scale is its length; a segment at
            // z 10 with z scale 4 prints as "8 to 12".
            float z = o.transform.position.z, half = o.transform.localScale.z / 2f;
            Console.WriteLine(o.CompareTag("Stack") ? $"  segment {z - half:0.##} to {z + half:0.##}" : $"    {o.tag} at {z:0.##}");
        }
    }

    /// <summary>
    /// Needs Ball and Game, so it can only be called once the level scene has been loaded.
    /// </summary>
    static void PrintScreen(string when)
    {
        Console.WriteLine($"{when}  z {Ball.transform.position.z:0.0}  level {Game.CText.text} -> {Game.NText.text}  score {Game.SText.text}  best {Game.BText.text}  {Game.PText.text}");
    }

    /// <summary>
    /// Run by Engine.Frame when build index 0 loads; on the next load these objects are removed
    /// unless they were passed to DontDestroyOnLoad.
    /// </summary>
    public static void MenuScene()
    {
        new GameObject("AdsManager").AddComponent<AdsManager>();
        Menu = new GameObject("Menu").AddComponent<MainMenu>();
        Menu.Level = Label("Level Text");
        Menu.AS = Menu.gameObject.AddComponent<AudioSource>();
        Menu.Click = Clip("Click");
    }

    /// <summary>
    /// Wires every field that the scripts read, in place of values an inspector would hold.
    /// Templates are made inactive, so they neither collide nor show up in tag searches until they
    /// are copied.
    /// </summary>
    public static void LevelScene()
    {
        Track = new GameObject("SpawnStack").AddComponent<SpawnStack>();
        // A unit box, so the scale SpawnStack gives a segment is its size.
        Track.Stack = Box("Stack", "Stack", false, new Vector3(1f, 1f, 1f));
        // MeshRenderer copies start without a material, so each copied segment gets its own
        // Material and its colour can be set apart from the others.
        Track.Stack.AddComponent<MeshRenderer>();
        Track.Stack.SetActive(false);
        // 18 colours, stepping red from 0 to 1 and blue from 1 to 0 in steps of 1/17, with green
        // fixed at 0.5.
        Track.Colors = Enumerable.Range(0, 18).Select(i => new Color(i / 17f, 0.5f, 1f - i / 17f)).ToArray();
        GameObject cam = Box("Cam", "Cam", true, Across);
        cam.SetActive(false);
        // An inactive parent tagged "Finished" that holds the "Finish" trigger; the child stays
        // inactive in the hierarchy until the parent is copied and the copy is made active.
        GameObject finish = Inactive("Finish Line", "Finished");
        // The child sits at the origin, as does the parent, so its offset is zero and it follows
        // any copy of the parent.
        Box("Finish", "Finish", true, Across, default, finish);
        GameObject diamond = Box("Diamond", "Diamond", true, new Vector3(0.4f, 0.4f, 0.4f));
        diamond.SetActive(false);
        Track.Traps = new[] { Fork("Fork A"), Fork("Fork B"), Fork("Fork C"), cam, finish, diamond };

        GameObject ball = new GameObject("Ball");
        // The sphere's radius is half its x scale, 0.125, so the ball's bottom starts at y 1.25.
        ball.transform.position = new Vector3(0f, 1.375f, 0f);
        ball.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        // Physics.Step moves only objects that have a Rigidbody, and it tests contacts only for
        // those that also have a Collider.
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<SphereCollider>();
        Ball = ball.AddComponent<Ball>();
        Ball.Speed = 5f;
        Ball.Jump = 5f;
        Ball.Splatter = new[] { Inactive("Splatter") };
        Ball.PS = Inactive("PS");
        Ball.DMEffect = Inactive("DMEffect");
        Ball.AS = ball.AddComponent<AudioSource>();
        Ball.Clips = new[] { Clip("Jump"), Clip("Diamond") };

        View = new GameObject("Main Camera").AddComponent<Cameras>();
        View.gameObject.AddComponent<Camera>();
        View.Balls = ball.transform;
        View.Colors = Enumerable.Range(0, 6).Select(i => new Color(i / 5f, 1f - i / 5f, 0.5f)).ToArray();
        View.Greats = new[] { Inactive("Great"), Inactive("Awesome"), Inactive("Perfect") };
        View.AS = View.gameObject.AddComponent<AudioSource>();
        View.Great = Clip("Great");
        View.VR = new Vector3(0f, 0f, 6f);

        Game = new GameObject("MainGame").AddComponent<MainGame>();
        Game.Balle = new[] { ball };
        Game.Balls = ball.transform;
        Game.TR = new GameObject("TR").transform;
        Game.CText = Label("Level");
        Game.NText = Label("Next Level");
        Game.SText = Label("Score");
        Game.PText = Label("Percent");
        Game.BText = Label("Best Score");
        Game.ThisLevel = Label("This Level");
        Game.BarDistance = new GameObject("BarDistance").AddComponent<Image>();
        // Image starts with a fill of 1, so this is set to 0.
        Game.BarDistance.fillAmount = 0f;
        Game.GameOver = Inactive("GameOver");
        Game.LevelCompleted = Inactive("LevelCompleted");
        Game.Win = Inactive("Win");
        Game.NewRecord = Inactive("NewRecord");
        Game.AS = Game.gameObject.AddComponent<AudioSource>();
        Game.Clips = new[] { Clip("Cheer"), Clip("Lose"), Clip("Click") };
    }

    // A fork stands on the track; its blade, tagged "Destroy", is what the ball must jump.
    static GameObject Fork(string name)
    {
        GameObject fork = Inactive(name, "Fork");
        fork.AddComponent<Animator>().enabled = false;
        // A solid box spanning y 1.25 to 1.75 relative to the fork. A ball whose centre is at
        // 1.375 overlaps it unless the centre has risen above 1.875, and the overlap sends an
        // OnCollisionEnter rather than a trigger message.
        Box("Blade", "Destroy", false, new Vector3(0.5f, 0.5f, 0.2f), new Vector3(0f, 1.5f, 0f), fork);
        return fork;
    }

    static GameObject Box(string name, string tag, bool trigger, Vector3 size, Vector3 position = default, GameObject parent = null)
    {
        // The position is set before parenting, and SetParent keeps the world position, so the
        // position argument is in world coordinates.
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = position;
        box.transform.localScale = size;
        box.transform.SetParent(parent?.transform);
        // With a unit mesh, the collider's extent equals the scale given here.
        box.AddComponent<BoxCollider>().isTrigger = trigger;
        return box;
    }

    // A prefab template, a panel or a Great: inactive until shown or copied.
    static GameObject Inactive(string name, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.SetActive(false);
        return o;
    }

    static Text Label(string name)
    {
        // A bare Text whose text starts empty until a script fills it.
        return new GameObject(name).AddComponent<Text>();
    }

    static AudioClip Clip(string name)
    {
        // Only the name matters, since the stub AudioSource prints it when the clip is played.
        return new AudioClip { name = name };
    }
}
