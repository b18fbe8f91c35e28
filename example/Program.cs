// The start plays the engine's part: the scene list, what each scene holds, and commands for input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static void Main()
    {
        Start();
        // Reads commands until input ends or "quit". Each accepted command advances the engine,
        // then prints the first active Player's position.
        for (string line; (line = Console.ReadLine()) != null && line != "quit";)
        {
            // The appended space ensures a second entry, so for "next" words[1] is "" rather than
            // missing. A count of 2 keeps everything after the first space in words[1].
            string[] words = (line + " ").Split(' ', 2, StringSplitOptions.TrimEntries);
            var buttons = Object.FindObjectOfType<Buttons>();
            float seconds = Engine.step;
            // Reflection calls the Buttons method of the same name, so only these four names are
            // let through.
            if (words[0] == "click" && buttons != null && words[1] is "Play" or "Continue" or "Credits" or "MainMenu")
                typeof(Buttons).GetMethod(words[1]).Invoke(buttons, null);
            else if (words[0] == "next" && Object.FindObjectOfType<DialogueManager>() is DialogueManager dialogue)
                dialogue.DisplayNextSentence();
            else if (words[0] == "jump") Input.Press("Jump");
            else if (words[0] != "wait" || !float.TryParse(words[1], CultureInfo.InvariantCulture, out seconds))
            {
                // Reached for unknown commands and for a wait whose number fails to parse. The
                // continue runs no frames.
                Console.WriteLine("commands: click Play|Continue|Credits|MainMenu, next, jump, wait SECONDS, quit");
                continue;
            }
            Engine.Run(seconds);
            if (Object.FindObjectOfType<Player>() is Player player)
                Console.WriteLine($"player at {player.transform.position.x:0.00}, {player.transform.position.y:0.00}");
        }
    }

    // Fills the build settings and opens the menu, as a launch does.
    public static void Start()
    {
        SceneManager.scenes.Clear();
        // The two placeholders put MainMenu at build index 2, Level01 to Level09 at 3 to 11 and
        // Credits at 12, the indices the tests assert.
        SceneManager.scenes.Add(("Placeholder0", () => { }));
        SceneManager.scenes.Add(("Placeholder1", () => { }));
        SceneManager.scenes.Add(("MainMenu", () =>
        {
            var manager = Make("GameManager").AddComponent<GameManager>();
            manager.music = Make("Music", manager).AddComponent<AudioSource>();
            Make("Canvas").AddComponent<Buttons>();
        }));
        // Each pass has its own level variable, so each lambda builds its own level number. The
        // name pattern fits only single digits.
        foreach (int level in Enumerable.Range(1, 9))
            SceneManager.scenes.Add(($"Level0{level}", () => Level(level)));
        SceneManager.scenes.Add(("Credits", () => Make("Canvas").AddComponent<Buttons>()));
        // LoadScene only queues the index. The single frame run next builds the menu and calls
        // Awake and Start.
        SceneManager.LoadScene("MainMenu");
        Engine.Run();
    }

    // Left to right: player, obstacle, door, key, wall; even levels have a portal for the key and door.
    static void Level(int number)
    {
        // The default 1-by-1 box at y 1.05 has its bottom at 0.55, just above the ground's top at
        // 0.5, so the first frames drop it onto the floor.
        var player = Make("Player", null, 0f, 1.05f).AddComponent<Player>();
        player.gameObject.AddComponent<Rigidbody2D>().gameObject.AddComponent<Collider2D>();
        Make("Sprite", player).AddComponent<SpriteRenderer>().gameObject.AddComponent<Animator>();
        // Half a unit down puts the ground check at the player's bottom edge.
        player.groundCheck = Make("GroundCheck", player, 0f, -0.5f).transform;
        player.wallCheck = Make("WallCheck", player, 0.6f, 0f).transform;
        // Each name must match a public AudioSource field of Player, since the field is looked up
        // by name.
        foreach (string sound in new[] { "fxSteps", "fxDuck", "fxLevelComplete", "fxJump" })
            typeof(Player).GetField(sound).SetValue(player, Make(sound, player).AddComponent<AudioSource>());
        (player.speed, player.jumpForce, player.radiusCheck, player.layerGroundAndWall) = (3f, 7f, 0.1f, 1 << 8);

        Box("Ground", 10f, 0f, 40f, 1f).layer = 8;
        Box("Wall", 14f, 2.5f, 1f, 4f).layer = 8;
        // Box tags each trigger with its own name. The obstacle spans y 0.5 to 1.0, resting on the
        // ground.
        Box("Obstacle", 4f, 0.75f, 0.5f, 0.5f, true);
        // Even numbers are Level02, 04, 06 and 08. The portal takes the door's place at x 8, and
        // no key is made.
        if (number % 2 == 0)
        {
            Box("Portal", 8f, 1.5f, 1f, 2f, true);
        }
        else
        {
            var door = Box("Door", 8f, 1.5f, 1f, 2f, true).AddComponent<Door>();
            (door.doorOpened, door.doorClosed) = (Make("DoorOpened", door), Make("DoorClosed", door));
            door.fxDoorOpen = Make("fxDoorOpen", door).AddComponent<AudioSource>();
            Box("Key", 12f, 1f, 0.5f, 0.5f, true).AddComponent<Key>().door = door;
        }
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Animator>().gameObject.AddComponent<AnimationCamera>();

        if (number == 1)
        {
            var box = Make("DialogueBox").AddComponent<DialogueManager>();
            (box.animDialogue, box.dialogueText) = (box.gameObject.AddComponent<Animator>(), box.gameObject.AddComponent<Text>());
            var intro = new[] { "Far from home.", "Find the key.", "Jump to walk, then to jump." };
            box.gameObject.AddComponent<DialogueTrigger>().dialogue = new Dialogue { sentences = intro };
        }
    }

    static GameObject Make(string name, Component parent = null, float x = 0f, float y = 0f)
    {
        var made = new GameObject(name);
        (made.transform.parent, made.transform.localPosition) = (parent?.transform, new Vector2(x, y));
        return made;
    }

    static GameObject Box(string name, float x, float y, float width, float height, bool trigger = false)
    {
        var box = Make(name, null, x, y);
        if (trigger) box.tag = name;
        var collider = box.AddComponent<Collider2D>();
        (collider.size, collider.isTrigger) = (new Vector2(width, height), trigger);
        return box;
    }
}
