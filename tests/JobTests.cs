/*
 * Runs the game's scripts through frames of Application.RunFrame, in the scenes Host.Setup builds,
 * to check behaviour one test at a time. The constructor resets all state that outlives a test: it
 * captures console output, deletes the saved prefs file, zeroes Globals, and rebuilds and loads
 * the Menu scene. Game tests act in screen pixels through Host.Click and Host.Drag, where pixel
 * (540, 960) is the world origin. The other tests load a scene that builds nothing and place
 * hand-made objects to test one script feature each.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of shared/JOBS.md, on the scripts as the start joins them, driven through frames.</summary>
public class JobTests
{
    /// <summary>
    /// Sound and ad lines go to the console, so tests assert on this text with Contains.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        // A new writer for each test makes each test's output start empty.
        Console.SetOut(output);
        // With the file gone, PlayerPrefs.GetInt gives 0 for every key, so the best score starts
        // at 0.
        File.Delete("PlayerPrefs.txt");
        Globals.Score = Globals.CountDestroyed = Globals.GameOver = Globals.AdCounter = 0;
        Globals.CanDrag = 1;
        // Setup clears the scene list, so the scenes that EmptyScene adds in earlier tests do not
        // pile up.
        Host.Setup();
    }

    /// <summary>
    /// Only active objects in the scene count, so the four Weight prefabs do not.
    /// </summary>
    static int Weights => GameObject.FindGameObjectsWithTag("Weight").Length;
    static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>Play in the menu, then the first press in the game.</summary>
    static void StartGame()
    {
        // The first click hits the Play box at the world origin and loads Game. The second is the
        // game's first press, which the tests expect to start play.
        Host.Click(540, 960);
        Host.Click(540, 960);
    }

    /// <summary>
    /// Drags from world (0, 6), where the weights spawn inside the Dragger, to world (0, -9), the
    /// centre of the Floor.
    /// </summary>
    static void DropOnFloor() => Host.Drag(540, 1560, 540, 60);

    static void Restart()
    {
        // Unlike Host's restart command, this throws if the scene has no active GameManager. The
        // frame lets the scene that RestartLevel requests be built.
        GameObject.Find("GameManager").GetComponent<GameManager>().RestartLevel();
        Host.Frame();
    }

    // The game: menu, GameManager and the weights.

    [Fact]
    public void Play_resets_the_globals_and_loads_Game()
    {
        // Sets nonzero values so the assertion shows that Play resets them.
        Globals.Score = Globals.CountDestroyed = Globals.GameOver = 1;
        Host.Click(540, 960);
        Assert.Equal((0, 0, 1, 0), (Globals.Score, Globals.CountDestroyed, Globals.CanDrag, Globals.GameOver));
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void One_music_object_lives_on_across_scenes()
    {
        // The Menu's Music object. Game builds another one, yet the test expects this same object
        // to be the only one left.
        var music = GameObject.Find("Music");
        Host.Click(540, 960);
        Assert.Same(music, Assert.Single(GameObject.FindGameObjectsWithTag("Music")));
    }

    [Fact]
    public void The_first_press_starts_the_game_once()
    {
        Host.Click(540, 960);
        // Find sees only active objects, so null here means the screen is inactive.
        Assert.NotNull(GameObject.Find("StartScreen"));
        Assert.Null(GameObject.Find("GameScreen"));
        // Two more presses must not start the game again: the test expects a single weight.
        Host.Click(540, 960);
        Host.Click(540, 960);
        Assert.Null(GameObject.Find("StartScreen"));
        Assert.NotNull(GameObject.Find("GameScreen"));
        Assert.NotNull(GameObject.Find("Weight0(Clone)"));
        Assert.Equal((1, 1), (Globals.CanDrag, Weights));
    }

    [Fact]
    public void A_weight_out_of_the_Dragger_locks_and_the_next_comes_0_4_s_later()
    {
        StartGame();
        var first = GameObject.Find("Weight0(Clone)");
        // Drags to pixel y 500, which is world y -4.6, below the Dragger's band of 4 to 8. The
        // test expects dragging to be blocked and this weight to be done and its collider
        // disabled.
        Host.Drag(540, 1560, 540, 500);
        Assert.Equal(0, Globals.CanDrag);
        Assert.Equal(1, first.GetComponent<DraggableObject>().DragMe);
        Assert.False(first.GetComponent<Collider2D>().enabled);
        // 0.3 s is 3 frames with no new weight. One more frame (0.4 s) brings the second weight. A
        // further second must bring none without another drop.
        Host.Wait(0.3f);
        Assert.Equal(1, Weights);
        Host.Wait(0.1f);
        Assert.Equal((1, 2), (Globals.CanDrag, Weights));
        Host.Wait(1);
        Assert.Equal(2, Weights);
    }

    [Fact]
    public void The_timer_counts_the_seconds_played_as_minutes_and_seconds()
    {
        Host.Click(540, 960);
        // Before the first press the timer stays at zero.
        Host.Wait(2);
        Assert.Equal("00:00", Text("Score"));
        Host.Click(540, 960);
        // The timer shows whole seconds as mm:ss. After 590 frames, plus the click's own two, it
        // still shows 59.
        Host.Wait(59);
        Assert.Equal("00:59", Text("Score"));
        Host.Wait(1);
        Assert.Equal(("01:00", "01:00"), (Text("Score"), Text("FinalScore")));
    }

    [Fact]
    public void A_weight_on_the_Floor_ends_the_game_and_keeps_the_best_score()
    {
        StartGame();
        // Two seconds of play, so the score at the drop is 2. The drop's three frames (0.3 s) do
        // not reach another second.
        Host.Wait(2);
        DropOnFloor();
        Assert.Equal(1, Globals.GameOver);
        Assert.Contains("sound: GameOver", output.ToString());
        Assert.NotNull(GameObject.Find("GameOverScreen"));
        Assert.Null(GameObject.Find("GameScreen"));
        Assert.Equal((2, "00:02"), (PlayerPrefs.GetInt("BestScore"), Text("BestScore")));
        // The test expects the timer to stop and no more weights to spawn after game over.
        Host.Wait(2);
        Assert.Equal(("00:02", 1), (Text("Score"), Weights));

        Restart();
        // This game ends at a score of 0, below the stored 2, so the best score must stay 2.
        Host.Click(540, 960);
        DropOnFloor();
        Assert.Equal((2, "00:02"), (PlayerPrefs.GetInt("BestScore"), Text("BestScore")));
    }

    [Fact]
    public void The_stand_touching_the_Floor_ends_the_game()
    {
        StartGame();
        // Moves the Floor to the Stand's height so their boxes overlap and the next frame raises a
        // trigger enter.
        GameObject.Find("Floor").transform.position = new Vector3(0, -6.71f, 0);
        Host.Frame();
        Assert.Equal(1, Globals.GameOver);
    }

    [Fact]
    public void Every_third_game_over_asks_for_an_interstitial()
    {
        Host.Click(540, 960);
        for (int game = 1; game <= 3; game++)
        {
            // Checked before each game, so the first two game overs must ask for no ad.
            Assert.DoesNotContain("ad:", output.ToString());
            Host.Click(540, 960);
            DropOnFloor();
            Restart();
        }
        Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("ad: interstitial requested"));
    }

    [Fact]
    public void RestartLevel_resets_the_globals_and_loads_the_scene_again()
    {
        StartGame();
        var manager = GameObject.Find("GameManager");
        Globals.Score = Globals.CountDestroyed = Globals.GameOver = 1;
        Restart();
        Assert.Equal((0, 0, 1, 0), (Globals.Score, Globals.CountDestroyed, Globals.CanDrag, Globals.GameOver));
        Assert.Equal(1, Application.loadedLevel);
        // A different GameManager object shows that the scene was rebuilt. A fresh scene has no
        // weights until the first press.
        Assert.NotSame(manager, GameObject.Find("GameManager"));
        Assert.Equal(0, Weights);
    }

    // The other scripts, each on objects of its own in an empty scene.

    static void EmptyScene()
    {
        // The frame clears every object not marked to be kept, then builds nothing.
        Application.scenes.Add(("Empty", () => { }));
        Application.LoadLevel("Empty");
        Host.Frame();
    }

    static GameObject Thing(string name, float x, float y, string tag = "Untagged")
    {
        var thing = new GameObject(name) { tag = tag };
        thing.transform.position = new Vector3(x, y, 0);
        // Default size 1 by 1, centred on (x, y).
        thing.AddComponent<Collider2D>();
        return thing;
    }

    static DraggableObject Draggable(string name, float x, float y) => Thing(name, x, y).AddComponent<DraggableObject>();

    static void StarPrefab()
    {
        // A prefab stays out of the scene. Its x of 2 is where a copy stays when no placement
        // moves it.
        var star = new GameObject("Star", true);
        star.transform.position = new Vector3(2, 2, 0);
        Resources.prefabs["Sprites/Star"] = star;
    }

    [Fact]
    public void Lock_pins_x_and_y_and_keeps_z()
    {
        EmptyScene();
        var pinned = new GameObject("Pinned").AddComponent<Lock>().transform;
        pinned.position = new Vector3(3, 3, 2);
        Host.Frame();
        // The test expects Lock to set x and y to fixed values and leave z as it was.
        Assert.Equal((-0.07f, -6.71f, 2f), (pinned.position.x, pinned.position.y, pinned.position.z));
    }

    [Fact]
    public void Rotate_turns_5_degrees_a_second_about_z()
    {
        EmptyScene();
        var wheel = new GameObject("Wheel").AddComponent<Rotate>();
        Host.Wait(2);
        // Wait(2) is 20 frames of 0.1 s, so 5 degrees a second gives 10, compared to 3 decimals.
        Assert.Equal(10, wheel.transform.eulerAngles.z, 3);
    }

    [Theory]
    [InlineData(false, false, 1, 1)]
    [InlineData(true, false, 1, 0)]
    [InlineData(false, true, 0, 1)]
    [InlineData(true, true, 0, 0)]
    public void A_weight_drags_with_the_finger_in_its_mode(bool leftAndRight, bool upAndDown, float x, float y)
    {
        EmptyScene();
        var weight = Draggable("Weight", 0, 0);
        weight.DragWithFinger = true;
        weight.OnlyDragLeftAndRight = leftAndRight;
        weight.OnlyDragUpAndDown = upAndDown;
        // Pixel (550, 970) is world (0.1, 0.1), inside the box at the origin, so the press hits
        // the weight.
        Input.mousePosition = new Vector3(550, 970, 0);
        Input.button = true;
        Host.Frame();
        // The cursor is expected to hide while a weight is held, unless both one-axis modes are
        // set.
        Assert.Equal(leftAndRight && upAndDown, Cursor.visible);
        // World (1.1, 1.1): the finger moves 1 unit on each axis. The expected position keeps the
        // weight's offset to the finger, on the axes its mode allows.
        Input.mousePosition = new Vector3(650, 1070, 0);
        Host.Frame();
        Assert.Equal((x, y), (MathF.Round(weight.transform.position.x, 3), MathF.Round(weight.transform.position.y, 3)));
        Input.button = false;
        Host.Frame();
        Assert.True(Cursor.visible);
    }

    [Fact]
    public void Always_move_goes_its_way_at_MovementSpeed_units_a_second()
    {
        EmptyScene();
        var up = Draggable("Up", 0, 0);
        var down = Draggable("Down", 0, 0);
        var right = Draggable("Right", 0, 0);
        var left = Draggable("Left", 0, 0);
        (up.AlwaysMoveUp, down.AlwaysMoveDown, right.AlwaysMoveRight, left.AlwaysMoveLeft) = (true, true, true, true);
        up.MovementSpeed = down.MovementSpeed = right.MovementSpeed = left.MovementSpeed = 2;
        // 5 frames at 2 units a second move each object 1 unit.
        Host.Wait(0.5f);
        Assert.Equal(1, up.transform.position.y, 3);
        Assert.Equal(-1, down.transform.position.y, 3);
        Assert.Equal(1, right.transform.position.x, 3);
        Assert.Equal(-1, left.transform.position.x, 3);
    }

    [Fact]
    public void Destroy_on_touch_scores_counts_spawns_and_changes_scene()
    {
        EmptyScene();
        StarPrefab();
        var target = Draggable("Target", 0, 0);
        target.DestroyOnTouch = target.ScorePointsWhenDestroyed = target.CountAsDestroyedObject = target.SpawnOnDestroy = true;
        target.PointsScoredWhenDestroyed = 3;
        target.NameOfObjectToSpawn = "Star";
        // The click hits Target at the origin. The test expects it gone, 3 points and a count of
        // 1, and a copy of the Star prefab.
        Host.Click(540, 960);
        Assert.Null(GameObject.Find("Target"));
        Assert.Equal((3, 1), (Globals.Score, Globals.CountDestroyed));
        Assert.NotNull(GameObject.Find("Star(Clone)"));

        var door = Draggable("Door", 0, 0);
        door.DestroyOnTouch = door.IfDestroyedChangeScene = true;
        door.ChangeSceneName = "Menu";
        Host.Click(540, 960);
        // Menu is scene 0 in Setup's order.
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void Destroy_on_collide_and_on_collide_with_a_listed_tag()
    {
        EmptyScene();
        var any = Draggable("Any", 0, 0);
        any.DestroyOnCollide = any.CountAsDestroyedObject = true;
        Thing("Rock", 0, 0);
        var picky = Draggable("Picky", 5, 5);
        picky.DestroyOnCollideWithTag = picky.ScorePointsWhenDestroyed = true;
        picky.PointsScoredWhenDestroyed = 2;
        picky.TriggerTagThatDestroysIt = new[] { "Enemy" };
        Thing("Friend", 5, 5, "Friend");
        // Any overlaps Rock and Picky overlaps Friend, so both pairs enter this frame. Only Any
        // should go, since Friend's tag is not listed.
        Host.Frame();
        Assert.Null(GameObject.Find("Any"));
        Assert.NotNull(GameObject.Find("Picky"));
        Assert.Equal((0, 1), (Globals.Score, Globals.CountDestroyed));
        Thing("Enemy", 5, 5, "Enemy");
        // Rock and Friend already touch, so only the new Enemy pair raises an enter in this frame.
        Host.Frame();
        Assert.Null(GameObject.Find("Picky"));
        Assert.Equal(2, Globals.Score);
    }

    [Fact]
    public void Destroy_the_other_object_when_its_tag_is_listed()
    {
        EmptyScene();
        var hunter = Draggable("Hunter", 0, 0);
        hunter.DestoryObjectWithTag = hunter.DestroyingGivesPoints = hunter.CountAsDestroyedObject = true;
        hunter.PointsScoredWhenDestroying = 4;
        hunter.TriggerTagOfObjectToDestroy = new[] { "Enemy" };
        Thing("Friend", 0, 0, "Friend");
        Thing("Enemy", 0, 0, "Enemy");
        // Hunter overlaps both things. Only the Enemy, whose tag is listed, should go, and Hunter
        // stays.
        Host.Frame();
        Assert.Null(GameObject.Find("Enemy"));
        Assert.NotNull(GameObject.Find("Friend"));
        Assert.NotNull(GameObject.Find("Hunter"));
        Assert.Equal((4, 1), (Globals.Score, Globals.CountDestroyed));
    }

    [Fact]
    public void Timed_destroy_after_SecondsTillDestroy()
    {
        EmptyScene();
        var timed = Draggable("Timed", 0, 0);
        timed.TimedDestroy = timed.CountAsDestroyedObject = true;
        timed.SecondsTillDestroy = 2;
        // 19 frames stay short of 2 s. After 21 frames, at 2.1 s, the object should be gone.
        Host.Wait(1.9f);
        Assert.NotNull(GameObject.Find("Timed"));
        Host.Wait(0.2f);
        Assert.Null(GameObject.Find("Timed"));
        Assert.Equal(1, Globals.CountDestroyed);
    }

    [Fact]
    public void Destroy_when_the_count_equals_DestroyWhenCountReaches()
    {
        EmptyScene();
        var counted = Draggable("Counted", 0, 0);
        counted.DestroyIfCountReachesBelowNumber = counted.ScorePointsWhenDestroyed = counted.ResetCountWhenDestroyed = true;
        counted.DestroyWhenCountReaches = 2;
        counted.PointsScoredWhenDestroyed = 1;
        Globals.CountDestroyed = 3;
        // A count of 3 must not trigger the destroy. It should fire only when the count equals 2.
        Host.Frame();
        Assert.NotNull(GameObject.Find("Counted"));
        Globals.CountDestroyed = 2;
        Host.Frame();
        Assert.Null(GameObject.Find("Counted"));
        Assert.Equal((1, 0), (Globals.Score, Globals.CountDestroyed));

        // Fresh's Start runs in the next frame, so the count of 5 set before that frame is
        // expected to reset to 0.
        Draggable("Fresh", 0, 0).ResetCountOnStart = true;
        Globals.CountDestroyed = 5;
        Host.Frame();
        Assert.Equal(0, Globals.CountDestroyed);
    }

    [Theory]
    [InlineData(false, false, false, 2f)]
    [InlineData(true, false, false, 3f)]
    [InlineData(false, true, false, 4f)]
    [InlineData(false, false, true, 1f)]
    [InlineData(true, false, true, null)]
    public void Spawn_on_destroy_places_the_copy_by_its_one_placement(bool inPosition, bool atObject, bool atSelf, float? x)
    {
        EmptyScene();
        StarPrefab();
        new GameObject("Marker").transform.position = new Vector3(4, 4, 0);
        var spawner = Draggable("Spawner", 1, 1);
        (spawner.SpawnOnDestroy, spawner.NameOfObjectToSpawn) = (true, "Star");
        (spawner.SpawnInPosition, spawner.PositionToSpawnIn) = (inPosition, new Vector2(3, 3));
        (spawner.SpawnAtAnotherObjectsPositions, spawner.SpawnAtPosOfObjectNamed) = (atObject, "Marker");
        spawner.SpawnAtSelfPosition = atSelf;
        // Called directly, so only the spawn is tested, without destroying the spawner. Expected
        // x: 2 with no placement (the prefab's), 3 for the given position, 4 at Marker, 1 at the
        // spawner itself. Two placements at once should spawn nothing.
        spawner.SpawningOnDestroy();
        Assert.Equal(x, GameObject.Find("Star(Clone)")?.transform.position.x);
    }

    [Fact]
    public void The_sound_clip_plays_at_the_object_on_an_action()
    {
        EmptyScene();
        var weight = Draggable("Weight", 1, 2);
        weight.DragWithFinger = weight.PlaySoundOnAction = true;
        weight.SoundClip = new AudioClip { name = "Clack" };
        // Pixel (640, 1160) is world (1, 2), the weight's centre. PlayClipAtPoint prints that
        // position.
        Host.Click(640, 1160);
        Assert.Contains("sound: Clack at 1 2", output.ToString());
    }
}
