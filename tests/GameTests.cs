using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        GameManager.game = null;
        Program.Start();
    }

    static Buttons Menu => Object.FindObjectOfType<Buttons>();
    static Player Player => Object.FindObjectOfType<Player>();
    static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;
    static int Scene => SceneManager.GetActiveScene().buildIndex;
    static int Saved => PlayerPrefs.GetInt("CurrentLevel");

    static void Continue(int saved)
    {
        PlayerPrefs.SetInt("CurrentLevel", saved);
        Menu.Continue();
        Engine.Run();
    }

    static void Jump(float seconds)
    {
        Input.Press("Jump");
        Engine.Run(seconds);
    }

    static void RunUntil(System.Func<bool> done)
    {
        // Checks before each frame and fails after 1000 frames, 20 seconds at 0.02 s a frame.
        for (int frame = 0; !done(); frame++, Engine.Run()) Assert.True(frame < 1000);
    }

    /// <summary>
    /// By Program's scene list, index 2 is MainMenu and 11 is Level09, so a save of 12 stops at the
    /// last level rather than Credits.
    /// </summary>
    [Theory]
    [InlineData(3, 2)]
    [InlineData(4, 4)]
    [InlineData(12, 11)]
    public void Continue_LoadsTheSavedLevel(int saved, int loaded)
    {
        Continue(saved);
        Assert.Equal(loaded, Scene);
    }

    [Fact]
    public void CreditsAndBack_KeepOneGameManager()
    {
        var first = GameManager.game;
        Menu.Credits();
        Engine.Run();
        // Credits is build index 12, and MainMenu is 2.
        Assert.Equal(12, Scene);
        Menu.MainMenu();
        Engine.Run();
        Assert.Equal((2, first), (Scene, GameManager.game));
        Assert.Single(Engine.objects, o => o.GetComponent<GameManager>() != null);
        Assert.True(first.music.isPlaying);
    }

    [Fact]
    public void Play_ShowsTheIntroDialogue()
    {
        GameManager.game.showDialogue = false;
        Menu.Play();
        // 0.42 s is 21 frames and 0.52 s is 26, so ShowDialogue comes on between the two checks
        // below.
        Engine.Run(0.42f);
        // Level01 is build index 3.
        Assert.Equal((3, 3), (Saved, Scene));
        var box = Object.FindObjectOfType<DialogueManager>();
        Assert.False(box.animDialogue.GetBool("ShowDialogue"));
        Engine.Run(0.1f);
        Assert.True(box.animDialogue.GetBool("ShowDialogue"));
        Jump(0.1f);
        // A Jump press while the dialogue is open leaves the player standing.
        Assert.Equal(0f, Velocity.x);
        foreach (string sentence in Object.FindObjectOfType<DialogueTrigger>().dialogue.sentences)
        {
            Assert.Equal(sentence, box.dialogueText.text);
            box.DisplayNextSentence();
        }
        Assert.False(box.animDialogue.GetBool("ShowDialogue") || GameManager.game.showDialogue);
        Jump(3f); // into the obstacle: Level01 again
        Assert.False(Object.FindObjectOfType<DialogueManager>().animDialogue.GetBool("ShowDialogue"));
    }

    [Fact]
    public void Player_WalksThenJumpsFromTheFloorOnly()
    {
        Continue(5);
        Jump(0.5f);
        Assert.True(Velocity.x == Player.speed && Player.fxSteps.isPlaying);
        Jump(0.1f);
        Assert.False(Player.isOnFloor || Player.fxSteps.isPlaying);
        // With speed 3, the airborne horizontal velocity is 2.55.
        Assert.Equal(0.85f * Player.speed, Velocity.x, 4);
        float rising = Velocity.y;
        Jump(0.04f);
        Assert.True(Velocity.y < rising);
    }

    [Fact]
    public void Obstacle_ReloadsTheLevelASecondLater()
    {
        Continue(5);
        var player = Player;
        Jump(0.02f);
        RunUntil(() => player.GetComponentInChildren<Animator>().GetBool("Duck"));
        Assert.True(GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Animator>().GetBool("Shake"));
        // After the duck, 49 more frames keep the same player and two more replace it, so the
        // reload lands about 50 frames, one second, later.
        Engine.Run(0.98f);
        Assert.Same(player, Player);
        Engine.Run(0.04f);
        Assert.NotSame(player, Player);
    }

    [Fact]
    public void KeyAndOpenDoor_CompleteTheLevel()
    {
        Continue(5);
        var door = Object.FindObjectOfType<Door>();
        Jump(0.5f);
        Jump(1.6f);
        RunUntil(() => Player.transform.position.x > 10f);
        Assert.Equal((false, 5), (door.isOpen, Saved));
        RunUntil(() => door.isOpen);
        Assert.True(door.doorOpened.activeSelf && !door.doorClosed.activeSelf);
        Assert.Null(GameObject.FindGameObjectWithTag("Key"));
        RunUntil(() => Saved == 6);
        Assert.True(Player.GetComponentInChildren<SpriteRenderer>().flipX && Player.wallCheck.localPosition.x < 0f);
        // Level03, index 5, stays for 24 frames after the save, and Level04, index 6, loads within
        // two more.
        Engine.Run(0.48f);
        Assert.Equal(5, Scene);
        Engine.Run(0.04f);
        Assert.Equal(6, Scene);

        PlayerPrefs.SetInt("CurrentLevel", 9); // a later save stays
        Jump(0.5f);
        Jump(1.6f);
        // Finishing Level04 leads to index 7 without lowering the save of 9.
        RunUntil(() => Scene == 7);
        Assert.Equal(9, Saved);
    }

    [Fact]
    public void Portal_CompletesTheLevelAtOnce()
    {
        Continue(4);
        Jump(0.5f);
        Jump(1.6f);
        // The save of 5 happens while Level02, index 4, is still active. The next frame loads
        // Level03.
        RunUntil(() => Saved == 5);
        Assert.Equal(4, Scene);
        Engine.Run();
        Assert.Equal(5, Scene);
    }
}
