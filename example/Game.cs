// The start: does Unity's part for the scripts in src/, on the stand-in in stubs/UnityEngine. It makes
// the prefabs, registers each scene with the code that makes its objects (there are no scene files and
// no art), sets the scripts' serialized fields by name, loads PlayerSelect and runs frames from typed
// commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// Launch must run first, since commands find objects by name and the first scene loads only in
    /// its closing Step. The loop ends when standard input closes and ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Launch();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Makes the prefabs and the scenes and loads PlayerSelect, as Unity does at launch.</summary>
    public static void Launch()
    {
        // The ball is a trigger, so Engine.Touch sends it trigger messages instead of a collision.
        // Its scripts are added after Prefab has deactivated it, so they wake only in the copies
        // Instantiate makes.
        var ball = Prefab("Snowball", "Untagged", true);
        ball.AddComponent<SnowballThrow>();
        ball.AddComponent<Rigidbody2D>();
        // Both characters share the one ball prefab and differ in speed and jump force; the tests
        // expect click 0 to choose the first and click 1 the second.
        var players = new[] { Character("Player0", 10f, 12f, ball), Character("Player1", 8f, 15f, ball) };
        var enemies = new[] { "Enemy0", "Enemy1" }.Select(name =>
        {
            // Enemies get a solid collider, so a touch with them takes the collision path and
            // zeroes both bodies' vertical velocity.
            var enemy = Prefab(name, "Enemy", false);
            enemy.AddComponent<Enemy>();
            enemy.AddComponent<Rigidbody2D>();
            return enemy;
        }).ToArray();
        var ghost = Prefab("Ghost", "Enemy", true);
        ghost.AddComponent<GhostFollow>();

        // Each scene's code runs inside Engine.Load with loading set, so AddComponent does not
        // wake scripts there. That lets Set fill their fields before Awake and OnEnable run, which
        // would not hold outside a load.
        SceneManager.scenes["PlayerSelect"] = () =>
        {
            Make("PlayerHandler").AddComponent<PlayerHandler>().Set("players", players);
            Make("EventSystem").AddComponent<EventSystem>();
            Make("PlayerSelectController").AddComponent<PlayerSelectController>();
            // The objects named 0 and 1 are what the click command selects before calling
            // PlayGame.
            Make("0");
            Make("1");
        };
        SceneManager.scenes["MainScene"] = () =>
        {
            Camera();
            // Door makes each door inactive, so none shows until a script activates it;
            // DoorHandler receives them in this order.
            var doors = new[] { Door("DoorTR", 20, 10), Door("DoorBL", -20, -10), Door("DoorTL", -20, 10), Door("DoorBR", 20, -10) };
            Make("DoorHandler").AddComponent<DoorHandler>().Set("mainDoors", doors);
            Floor(-1);
        };
        SceneManager.scenes["TopRightScene"] = () =>
        {
            Camera();
            var timer = Make("Timer");
            timer.AddComponent<Text>().text = "10";
            // Set returns the script, so field assignments chain; this exit door starts inactive.
            timer.AddComponent<Level1Handler>().Set("door", Door("ExitDoor", 25, 0)).Set("spawner", Spawner(enemies, 0));
            Floor(-1);
        };
        SceneManager.scenes["BottomLeftScene"] = () =>
        {
            Camera();
            Make("RightGround", 10, -36, "Ground", false).AddComponent<MovingGround>();
            Make("LeftGround", -10, -36, "Ground", false).AddComponent<MovingGround>();
            var grounds = new[] { Make("ToggleGroundA", 20, -36, "Ground", false), Make("ToggleGroundB", 25, -36, "Ground", false) };
            Make("ToggleGround").AddComponent<ToggleGround>().Set("grounds", grounds);
            // Made with Make rather than Door, this exit door is active from the start.
            Make("ExitDoor", 30, -35, "Door", true);
            Make("LowerBand", 0, -60, "Untagged", false).AddComponent<LowerBand>();
        };
        SceneManager.scenes["TopLeftScene"] = () =>
        {
            Camera();
            Spawner(enemies, -65);
            Make("LevelHandler").AddComponent<LevelHandler>().Set("door", Make("ExitDoor", 18, -65, "Door", true));
            Make("LeftWall", -20, -65, "Untagged", false).AddComponent<VerticalEnemyDestroy>();
            Make("RightWall", 20, -65, "Untagged", false).AddComponent<VerticalEnemyDestroy>();
            Floor(-66);
        };
        SceneManager.scenes["BottomRightScene"] = () =>
        {
            Camera();
            Make("Boss", 30, 0, "Boss", true).AddComponent<GhostCircle>();
            Make("SpawnGhosts").AddComponent<SpawnGhosts>().Set("ghost", ghost);
            Make("LevelHandler").AddComponent<LevelHandler>().Set("door", Make("ExitDoor", 35, -40, "Door", true));
            Make("Ground", 0, -41, "Ground", false);
        };
        SceneManager.scenes["EndScene"] = Camera;

        // LoadScene only records the name; the Step does the load at the end of its frame and then
        // sends Start to the new scripts.
        SceneManager.LoadScene("PlayerSelect");
        Engine.Step();
    }

    /// <summary>
    /// A null trigger leaves the object without a collider; true or false adds a Collider2D with
    /// that isTrigger, which decides how Engine.Touch treats a contact.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", bool? trigger = null)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0f);
        if (trigger != null) made.AddComponent<Collider2D>().isTrigger = trigger.Value;
        return made;
    }

    // A prefab is an inactive object that outlives scene loads; Instantiate makes active copies.
    static GameObject Prefab(string name, string tag, bool trigger)
    {
        var prefab = Make(name, 0, 0, tag, trigger);
        // Deactivating first means components added to the prefab later are not woken; each copy
        // Instantiate makes is woken instead.
        prefab.SetActive(false);
        // Kept objects survive Engine.Load, which removes all others, but Engine.Reset removes
        // them too.
        Object.DontDestroyOnLoad(prefab);
        return prefab;
    }

    static GameObject Character(string name, float movementSpeed, float jumpForce, GameObject ball)
    {
        var character = Prefab(name, "Player", false);
        // Clone copies the Transform, so each chosen character starts at (0, -40, 0) unless a
        // script moves it.
        character.transform.position = new Vector3(0f, -40f, 0f);
        character.AddComponent<Player>().Set("ball", ball).Set("jumpForce", jumpForce).Set("movementSpeed", movementSpeed);
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<Animator>();
        return character;
    }

    static void Camera()
    {
        var camera = Make("Main Camera", 0, 0, "MainCamera");
        // Make leaves z at 0; the camera goes back to z -10, which the tests read in its position.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<CameraFollow>();
        camera.AddComponent<AudioListener>();
    }

    static GameObject Door(string name, float x, float y)
    {
        var door = Make(name, x, y, "Door", true);
        door.SetActive(false);
        return door;
    }

    static GameObject Spawner(GameObject[] enemies, float y)
    {
        var spawner = Make("EnemySpawner");
        spawner.AddComponent<EnemySpawner>().Set("enemies", enemies)
            .Set("leftPos", Make("LeftSpawn", -15, y).transform).Set("rightPos", Make("RightSpawn", 15, y).transform);
        return spawner;
    }

    /// <summary>
    /// The band sits 30 units below the ground; for example, Floor(-66) puts it at -96.
    /// </summary>
    static void Floor(float y)
    {
        Make("Ground", 0, y, "Ground", false);
        Make("LowerBand", 0, y - 30, "Untagged", false).AddComponent<LowerBand>();
    }

    // Sets a serialized field by name, as Unity's loader does.
    static T Set<T>(this T script, string field, object value)
    {
        // GetField searches only non-public instance fields visible on T, the static type of the
        // receiver. A public or misspelt name, or a private field of a base class, gives null, and
        // SetValue then throws NullReferenceException.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
        return script;
    }

    /// <summary>The active objects named or tagged so, in the order they were made.</summary>
    public static GameObject[] Live(string nameOrTag) =>
        Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(o => o.name == nameOrTag || o.tag == nameOrTag).ToArray();

    /// <summary>
    /// The ArgumentException lets Command print the message instead of stopping.
    /// </summary>
    static GameObject Find(string nameOrTag) =>
        Live(nameOrTag).FirstOrDefault() ?? throw new ArgumentException($"no active object named or tagged {nameOrTag}");

    /// <summary>Runs one typed command, then prints the state line.</summary>
    public static void Command(string line)
    {
        // Empty entries are dropped, so repeated spaces do not shift the words and a blank line
        // does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "click":
                    EventSystem.current.currentSelectedGameObject = Find(words[1]);
                    Find("PlayerSelectController").GetComponent<PlayerSelectController>().PlayGame();
                    break;
                case "axis": Input.SetAxis("Horizontal", float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "press": Input.Press(words[1]); break;
                case "release": Input.Release(words[1]); break;
                case "touch": Engine.Touch(Find(words[1]), Find(words[2])); break;
                case "wait":
                    // Seconds become whole frames of Time.deltaTime, rounded: wait 0.5 runs 25
                    // frames, wait 0.02 runs one, and wait 0 runs none.
                    for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); i > 0; i--) Engine.Step();
                    break;
                case "show":
                    foreach (var t in Object.FindObjectsOfType<Transform>())
                        Console.WriteLine($"  {t.name} [{t.gameObject.tag}] {t.position}{(t.GetComponent<Text>() is Text text ? " text " + text.text : "")}");
                    break;
                default:
                    Console.WriteLine($"unknown command: {words[0]} (click, axis, press, release, touch, wait, show)");
                    return;
            }
            // Every other command runs one frame after acting, so that frame sees a press or
            // release before Input.EndFrame clears it, and a scene load a touch asks for happens
            // at once.
            if (words[0] != "wait") Engine.Step();
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine(e is IndexOutOfRangeException ? $"{words[0]}: a word is missing" : e.Message);
            return;
        }
        // The state line uses the first active Player-tagged object; Object's implicit bool gives
        // none when no such object exists.
        var player = GameObject.FindGameObjectWithTag("Player");
        Console.WriteLine($"{SceneManager.GetActiveScene().name} | player {(player ? player.transform.position.ToString() : "none")}"
            + $" | level1Complete {PlayerHandler.level1Complete} level2Complete {PlayerHandler.level2Complete} level3Complete {PlayerHandler.level3Complete}"
            + $" level4Complete {PlayerHandler.level4Complete} | level3Enemies {PlayerHandler.level3Enemies} | bossHealth {PlayerHandler.bossHealth}");
    }
}
