// The start: does the engine's host part. It builds the "Menu" and "Game" scenes out of the scripts, loads Menu,
// and plays from typed commands, in screen pixels: click X Y, drag X1 Y1 X2 Y2, wait SECONDS, restart.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Length in seconds of every frame Host runs. Wait turns seconds into frames with it: 2 s is
    /// 20 frames.
    /// </summary>
    public const float Step = 0.1f;

    public static void Main()
    {
        Setup();
        Console.WriteLine(Status());
        // Stops when input ends, which is when ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Runs of spaces are skipped. An empty line gives no words, so words[0] throws
            // IndexOutOfRangeException and the line is reported as unknown.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Every word after the command must be a number written with a dot, whatever the
                // machine's locale. A word that is not a number throws FormatException. Too few
                // numbers make n[k] throw IndexOutOfRangeException, and extra numbers are ignored.
                var n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                switch (words[0])
                {
                    case "click": Click(n[0], n[1]); break;
                    case "drag": Drag(n[0], n[1], n[2], n[3]); break;
                    case "wait": Wait(n[0]); break;
                    case "restart":
                        // In Menu there is no GameManager, so the command does nothing but run a
                        // frame. The frame matters because Application.RunFrame builds a requested
                        // scene only at its end.
                        GameObject.Find("GameManager")?.GetComponent<GameManager>().RestartLevel();
                        Frame();
                        break;
                    default: throw new FormatException();
                }
                Console.WriteLine(Status());
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine($"unknown command: {line}");
            }
        }
    }

    /// <summary>Registers the scenes in build order and loads Menu.</summary>
    public static void Setup()
    {
        // Clearing keeps repeated Setup calls from adding the scenes twice. A scene's index is its
        // place in the list: Menu is 0 and Game is 1.
        Application.scenes.Clear();
        Application.scenes.Add(("Menu", () =>
        {
            var play = new GameObject("Play");
            // A box 4 by 2 at the origin covers pixels 340 to 740 across and 860 to 1060 up, so a
            // click at (540, 960) hits it.
            play.AddComponent<Collider2D>().size = new Vector2(4, 2);
            play.AddComponent<Play>();
            Music();
            new GameObject("Wheel").AddComponent<Rotate>();
        }));
        Application.scenes.Add(("Game", () =>
        {
            var manager = new GameObject("GameManager");
            // The clip's name is what the sound line prints: "sound: GameOver".
            manager.AddComponent<AudioSource>().clip = new AudioClip { name = "GameOver" };
            var game = manager.AddComponent<GameManager>();
            game.RemoveOnStart = new GameObject("StartScreen");
            game.AppearOnStart = new GameObject("GameScreen");
            game.GameOverObjects = new GameObject("GameOverScreen");
            game.ScoreText = new GameObject("Score").AddComponent<Text>();
            game.FinalScoreText = new GameObject("FinalScore").AddComponent<Text>();
            game.BestScoreText = new GameObject("BestScore").AddComponent<Text>();
            // Weights are prefabs, kept out of the scene: they get no frames and are not counted
            // by tag until copied in. Their widths are 1, 1.5, 2 and 2.5.
            game.Weights = new GameObject[4];
            for (int i = 0; i < 4; i++)
            {
                var weight = game.Weights[i] = new GameObject("Weight" + i, true) { tag = "Weight" };
                // World (0, 6) is the Dragger's centre, pixel (540, 1560).
                weight.transform.position = new Vector3(0, 6, 0);
                weight.AddComponent<Collider2D>().size = new Vector2(1 + i * 0.5f, 1);
                weight.AddComponent<DraggableObject>().DragWithFinger = true;
                weight.AddComponent<WeightTest>();
            }
            // 10.8 units is the full 1080-pixel width. The Dragger spans y 4 to 8.
            Zone("Dragger", 0, 6, 10.8f, 4);
            // Spans y -9.3 to -8.7, which is pixels 30 to 90.
            Zone("Floor", 0, -9, 10.8f, 0.6f);
            var stand = Zone("Stand", 0, -6.71f, 3, 1);
            stand.AddComponent<Lock>();
            stand.AddComponent<TestGameOver>();
            Music();
        }));
        // LoadLevel only records the scene. The frame builds it, and the scene's Start methods run
        // in the frame after.
        Application.LoadLevel("Menu");
        Frame();
    }

    static GameObject Zone(string name, float x, float y, float width, float height)
    {
        // The tag is the name, so scripts can find a zone by either.
        var zone = new GameObject(name) { tag = name };
        zone.transform.position = new Vector3(x, y, 0);
        zone.AddComponent<Collider2D>().size = new Vector2(width, height);
        return zone;
    }

    static void Music()
    {
        var music = new GameObject("Music") { tag = "Music" };
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicLooper>();
    }

    public static void Frame() => Application.RunFrame(Step);

    /// <summary>
    /// Two frames: the press frame sends OnMouseDown, and the release frame sends OnMouseUp to what
    /// was pressed.
    /// </summary>
    public static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.button = true;
        Frame();
        Input.button = false;
        Frame();
    }

    /// <summary>Presses at the first point, moves to the second, and releases.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // Three frames: a press at the first point, a frame held at the second point
        // (OnMouseDrag), then the release.
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.button = true;
        Frame();
        Input.mousePosition = new Vector3(x2, y2, 0);
        Frame();
        Input.button = false;
        Frame();
    }

    public static void Wait(float seconds)
    {
        // Rounded to whole frames: 0.3 s is 3 frames, 0.05 s rounds to even and gives 0, and a
        // negative time runs none.
        for (int frames = (int)Math.Round(seconds / Step); frames > 0; frames--) Frame();
    }

    /// <summary>
    /// A missing or inactive text object shows as empty. The weight count covers only active
    /// Weight-tagged objects in the scene.
    /// </summary>
    public static string Status() =>
        $"{Application.scenes[Application.loadedLevel].name}: score {Text("Score")}, final {Text("FinalScore")}, " +
        $"best {Text("BestScore")}, game over {Globals.GameOver}, weights {GameObject.FindGameObjectsWithTag("Weight").Length}";

    static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;
}
