using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The host's part: builds from the real scripts the one level that a scene file would hold, turns
/// typed commands into input and frames, and prints what a player would see.
/// </summary>
public class Level
{
    public readonly GameObject player, scientist, openGate, closedGate, winUI, button;
    public readonly PlayerController controller;
    public readonly Player_Move move;
    public readonly Player_Win goal;
    public readonly GameManager gameManager;
    public readonly Slider slider;
    public readonly AudioMixer mixer = new();

    public Level()
    {
        // The engine's objects, coroutines, pending actions, trigger pairs and clock are static,
        // so a second Level, as each test builds, would otherwise start among the first one's
        // objects.
        Engine.Reset();
        // Status formats numbers and "volume" parses them with the current culture, so this keeps
        // a dot as the decimal sign on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.LoadScene("Level");
        // Ground (layer 6) from x -5 to 35 with its top at y 0, and the kill zone below it.
        Box("Ground", new Vector3(15, -0.5f), new Vector2(40, 1), false).layer = 6;
        // The trigger spans x -35 to 65 and y -11 to -9, so a player who falls off either end of
        // the ground meets it.
        var killZone = Box("KillZone", new Vector3(15, -10), new Vector2(100, 2), true);

        player = Box("Player", new Vector3(0, 0.5f), new Vector2(1, 1), false);
        player.tag = "Player";
        player.layer = 3;
        // This capsule is a second solid box on the player, 1 by 0.5, so physics pushes both it
        // and the 1 by 1 box out of the ground.
        player.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 0.5f);
        player.AddComponent<Rigidbody2D>().gravityScale = 4;
        player.AddComponent<Animator>();
        controller = player.AddComponent<PlayerController>();
        controller.energy = 100;
        move = player.AddComponent<Player_Move>();
        // A new object stands at the origin, which is the player's feet.
        var feet = new GameObject("GroundCheck").transform;
        // SetParent keeps the world point, so with the player at (0, 0.5) the feet's local offset
        // becomes (0, -0.5) and stays at the player's bottom edge as it moves.
        feet.SetParent(player.transform);
        // Set finds the field by name, public or not; a misspelt name makes GetField return null
        // and SetValue throw.
        Engine.Set(move, "groundCheck", feet);
        Engine.Set(move, "groundCheckRadius", 0.2f);
        Engine.Set(move, "groundLayer", (LayerMask)(1 << 6));
        foreach (var sound in new[] { "dash", "run", "jumpStart", "jumpLand" })
        {
            // Each field name is the clip name plus "Sound", so clip "dash" goes to dashSound; all
            // four sources sit on the player.
            Engine.Set(move, sound + "Sound", Sound(player, sound));
        }
        Engine.Set(killZone.AddComponent<Restart>(), "playerController", controller);

        var sword = Box("Sword", new Vector3(0.8f, 0.5f), new Vector2(0.6f, 0.6f), true);
        // Parenting after placing keeps the sword at local (0.8, 0), in front of the player; a
        // parent x scale of -1 would mirror it to the other side.
        sword.transform.SetParent(player.transform);
        Sound(sword, "hit");
        // Status looks for "RestoreEffect(Clone)", the name Instantiate gives a copy of this
        // object.
        Engine.Set(sword.AddComponent<SwordHitbox>(), "restoreEffect", new GameObject("RestoreEffect"));

        scientist = Box("Scientist", new Vector3(8, 0.5f), new Vector2(1, 1), false);
        scientist.tag = "Enemy";
        scientist.AddComponent<Rigidbody2D>().gravityScale = 4;
        scientist.AddComponent<Animator>();
        scientist.AddComponent<SpriteRenderer>();
        var brain = scientist.AddComponent<Scientist>();
        Engine.Set(brain, "whatIsPlayer", (LayerMask)(1 << 3));
        Engine.Set(brain, "playerCheck", scientist.transform);
        Engine.Set(brain, "awareSound", Sound(scientist, "aware"));

        // The switch stands behind the player's start; its one gate pair starts closed.
        gameManager = new GameObject("GameManager").AddComponent<GameManager>();
        openGate = new GameObject("OpenGate");
        // Only closedGate starts active, and Status reports the gate as closed exactly while
        // closedGate is active in the hierarchy.
        openGate.SetActive(false);
        closedGate = new GameObject("ClosedGate");
        var lever = Box("Switch", new Vector3(-3, 0.5f), new Vector2(1, 1), true);
        var toggle = lever.AddComponent<Switch>();
        Engine.Set(toggle, "openGate", new[] { openGate.transform });
        Engine.Set(toggle, "closeGate", new[] { closedGate.transform });
        Engine.Set(toggle, "switchSound", Sound(lever, "switch"));
        Engine.Set(toggle, "gateSound", Sound(lever, "gate"));
        Engine.Set(toggle, "gameManager", gameManager);

        winUI = new GameObject("WinUI");
        winUI.SetActive(false);
        goal = Box("Goal", new Vector3(30, 1), new Vector2(1, 2), true).AddComponent<Player_Win>();
        goal.winUI = winUI;

        var audio = new GameObject("AudioManager");
        Engine.Set(audio.AddComponent<AudioManager>(), "selectSound", Sound(audio, "select"));
        button = new GameObject("Button");
        button.AddComponent<UIButtonSelectSound>();

        var music = new GameObject("MusicVolume");
        slider = music.AddComponent<Slider>();
        var volume = music.AddComponent<Volume>();
        volume.mixer = mixer;
        volume.volumeSlider = slider;

        var intro = new GameObject("Intro");
        intro.AddComponent<VideoPlayer>().length = 2;
        intro.AddComponent<VideoSceneChanger>();
        // Loading a scene runs every Start before any input arrives.
        Engine.Step();
    }

    static GameObject Box(string name, Vector3 position, Vector2 size, bool isTrigger)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        var collider = box.AddComponent<Collider2D>();
        collider.size = size;
        collider.isTrigger = isTrigger;
        return box;
    }

    static AudioSource Sound(GameObject owner, string clip)
    {
        var source = owner.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>Runs one command: wait N runs N frames, any other one.</summary>
    public void Run(string line)
    {
        // Extra spaces give no empty words; a blank line has none, reaches the default case and
        // runs no frame.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var actions = controller.inputSystem.Player;
        int frames = 1;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "left": actions.Move.Perform(new Vector2(-1, 0)); break;
            case "right": actions.Move.Perform(new Vector2(1, 0)); break;
            case "stop": actions.Move.Cancel(); break;
            case "jump": actions.Jump.Perform(1f); break;
            case "release": actions.Jump.Cancel(); break;
            case "dash": actions.Dash.Perform(1f); break;
            // Press marks the next frame, so the button reads as pressed during the one Step that
            // follows.
            case "east": Gamepad.current.buttonEast.Press(); break;
            case "select": button.GetComponent<ISelectHandler>().OnSelect(new BaseEventData()); break;
            // A volume or wait with a missing or unparsable number falls through to the default
            // case.
            case "volume" when words.Length == 2 && float.TryParse(words[1], out var value):
                slider.value = value;
                break;
            // TryParse writes the count into frames; "wait 0" or a negative count runs no frame
            // but still prints Status.
            case "wait" when words.Length == 2 && int.TryParse(words[1], out frames): break;
            default:
                Console.WriteLine($"unknown command: {line}");
                frames = 0;
                break;
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        Console.WriteLine(Status());
    }

    public string Status()
    {
        var body = player.GetComponent<Rigidbody2D>();
        // GetFloat leaves dB at 0 while nothing has set the MusicVolume parameter.
        mixer.GetFloat("MusicVolume", out var dB);
        return $"t {Time.time:0.00} | player {At(body.position)} v {At(body.linearVelocity)} | energy {controller.energy}"
            + $" | facing {controller.facingDir} | scientist {(scientist ? At(scientist.transform.position) : "gone")}"
            + $" | effect {(Engine.Find("RestoreEffect(Clone)") ? "shown" : "none")}"
            + $" | gate {(closedGate.activeInHierarchy ? "closed" : "open")} | win UI {(winUI.activeInHierarchy ? "shown" : "hidden")}"
            + $" | music {dB:0.0} dB | scene {SceneManager.GetActiveScene().name}";
    }

    static string At(Vector2 v) => $"({v.x:0.00}, {v.y:0.00})";
}
