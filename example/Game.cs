// The engine's part: builds the two scenes in code from the project's components, loads Level, runs
// a frame run for each typed line of keys and prints what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    /// <summary>
    /// The clips are static, so they outlive every Game.Start; tests can compare a played clip by
    /// reference however many worlds they build.
    /// </summary>
    public static AudioClip walkClip = new AudioClip { name = "walk" };
    public static AudioClip jumpClip = new AudioClip { name = "jump" };
    public static AudioClip smashClip = new AudioClip { name = "smash" };
    public static AudioClip musicClip = new AudioClip { name = "music" };

    /// <summary>
    /// Once DeathScreen loads, these still hold Level's removed objects, and the stub's == reports
    /// those as equal to null; that is how Status tells that the enemy or the axe is gone.
    /// </summary>
    public static GameObject player, enemy, invisTrap, rock, axe, blade, cam, background, livesText, deathText;

    public static void Main()
    {
        Start();
        Console.WriteLine("Each line: keys held (A D W R left right), then frames (50 a second); restart, menu, quit.");
        Console.WriteLine(Status());
        // Stops at end of input or at a line that trims to quit. Every word is parsed before any
        // frame runs, so restart and menu act first, and the keys are then held for each frame of
        // the line.
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            List<KeyCode> keys = new List<KeyCode>();
            // A later number replaces an earlier one: "D 10 5" holds D for 5 frames, while 0 or a
            // negative count runs no frame but still prints the status.
            int frames = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (word == "restart")
                {
                    GameManager.Instance.RestartGame();
                }
                else if (word == "menu")
                {
                    GameManager.Instance.LoadMainScene();
                }
                else if (int.TryParse(word, out int count))
                {
                    frames = count;
                }
                else if (Enum.TryParse(word, true, out KeyCode key) || Enum.TryParse(word + "Arrow", true, out key))
                {
                    keys.Add(key);
                }
                else
                {
                    Console.WriteLine("Unknown word: " + word);
                }
            }
            for (int i = 0; i < frames; i++)
            {
                // Input.Hold moves the last frame's keys to heldBefore. With the same keys every
                // frame, GetKeyDown can be true only in this line's first frame, and only for a
                // key not held at the end of the previous line.
                Engine.Frame(keys.ToArray());
            }
            Console.WriteLine(Status());
        }
    }

    /// <summary>
    /// Starts a fresh world with the scenes in build order and loads the first.
    /// </summary>
    public static void Start()
    {
        Engine.NewWorld();
        Engine.AddScene("Level", Level);
        Engine.AddScene("DeathScreen", DeathScreen);
        // LoadScene only records build index 0. The Frame below runs on an empty world and builds
        // Level at its end, so Level's components get Awake and OnEnable now but get Start only in
        // the next frame.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void Level()
    {
        // Each box is centred on its position, so y -0.5 with height 1 puts the top at 0. The
        // grounds span x -10 to 24 and 28 to 60, and the spikes trigger fills the gap from 24 to
        // 28, 2.5 below ground level.
        Box("Ground", "Jumpable", 7, -0.5f, 34, 1);
        Box("Ground", "Jumpable", 44, -0.5f, 32, 1);
        Add<GiveDamage>(Box("Spikes", "Untagged", 26, -3, 4, 1, true));

        player = Box("Player", "Player", 0, 0.5f, 1, 1);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        Add<PlayerController>(player, "speed", 5f, "baseGravityScale", 2f, "fallGravityScale", 3, "maxFallSpeed", 15, "jumpForce", 10f,
            "walkSFX", walkClip, "jumpSFX", jumpClip, "smashSFX", smashClip);

        enemy = Box("Walker", "Enemy", 8, 0.5f, 1, 1);
        enemy.AddComponent<Animator>();
        Add<WalkerEnemy>(enemy, "range", 2f, "speed", 1f);
        enemy.AddComponent<DeathClipEvent>();

        invisTrap = Box("InvisTrap", "Untagged", 13, 0.5f, 1, 1, true);
        invisTrap.AddComponent<SpriteRenderer>();
        invisTrap.AddComponent<InvisTrap>();
        rock = Box("Rock", "Untagged", 17, 5, 1, 1, true);
        // The zone spans x 16 to 18 and y 0 to 2, under the rock. The rock's Animator goes into
        // the trap's animator field, and the rock has no Rigidbody2D, so physics never moves it.
        Add<TrapTrigger>(Box("TrapZone", "Untagged", 17, 1, 2, 2, true), "animator", rock.AddComponent<Animator>(), "animationTrigger", "Fall");

        // The axe has no collider or body, so physics skips it. A destroyTime of 10 is 500 frames
        // at the fixed 0.02 deltaTime, and the engine's Remove also removes the blade as a child
        // of the axe.
        axe = new GameObject("Axe");
        axe.transform.position = new Vector3(40, 4, 0);
        Add<Axe>(axe, "speed", 2f);
        Add<DestroyOnTime>(axe, "destroyTime", 10f);
        blade = new GameObject("AxeBlade");
        blade.transform.parent = axe.transform;
        blade.AddComponent<Rotator>();

        cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.position = new Vector3(0, 2, -10);
        cam.AddComponent<Camera>();
        Add<PlayerCam>(cam, "player", player.transform, "cameraOffset", 2f);
        background = new GameObject("Background");
        Add<ParallaxEffect>(background, "parallaxMultiplier", new Vector2(0.5f, 0));
        new GameObject("Canvas").AddComponent<CanvasManager>();

        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject audio = new GameObject("AudioManager");
        Add<AudioManager>(audio, "musicSource", audio.AddComponent<AudioSource>(), "sfxSource", audio.AddComponent<AudioSource>(),
            "walkSoundSource", audio.AddComponent<AudioSource>(), "musicClip", musicClip);
        Add<VFXManager>(new GameObject("VFXManager"), "vfxInfo", new List<VFXManager.VFXInfo> { new VFXManager.VFXInfo("Smash", Effect("Smash")), new VFXManager.VFXInfo("Impact Glowing", Effect("Impact Glowing")) });
    }

    static void DeathScreen()
    {
        livesText = new GameObject("LivesText");
        Add<DearhSceneManager>(new GameObject("DeathSceneManager"), "healthCounterText", livesText.AddComponent<TextMeshProUGUI>());
        deathText = new GameObject("DeathText");
        deathText.AddComponent<TextMeshProUGUI>();
        deathText.AddComponent<DeathTextt>();
    }

    /// <summary>
    /// The prefab is outside the scene, so its own DestroyOnTime never runs. Each copy made by
    /// Instantiate carries one with 0.5 seconds, which is 25 frames.
    /// </summary>
    static Transform Effect(string name)
    {
        GameObject prefab = Engine.Prefab(name);
        Add<DestroyOnTime>(prefab, "destroyTime", 0.5f);
        return prefab.transform;
    }

    static GameObject Box(string name, string tag, float x, float y, float width, float height, bool isTrigger = false)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.position = new Vector3(x, y, 0);
        BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = isTrigger;
        return gameObject;
    }

    /// <summary>
    /// Adds a component and sets its serialized fields by name, as the engine's scene loader does.
    /// </summary>
    static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new()
    {
        // If the object is already in the scene, AddComponent has run Awake and OnEnable, so those
        // see default field values; only Start, from the next frame, sees the values set below.
        T component = gameObject.AddComponent<T>();
        // The arguments are read as name, value pairs. A name that T does not have gives a null
        // FieldInfo and the call throws, and an odd count reads past the end of the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    static string Status()
    {
        Scene scene = SceneManager.GetActiveScene();
        // Level's objects are removed once DeathScreen loads, so that scene reports only its two
        // texts.
        if (scene.name == "DeathScreen")
        {
            return $"[{scene.name}] {livesText.GetComponent<TextMeshProUGUI>().text} | death text: {deathText.GetComponent<TextMeshProUGUI>().text}";
        }
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        AudioSource sfx = AudioManager.Instance.sfxSource, music = AudioManager.Instance.musicSource;
        string shots = string.Join(", ", sfx.oneShots.Select(s => $"{s.clip.name} at {sfx.volume * s.volumeScale}"));
        // Clearing the list after reading it makes each status line show only the sounds played
        // since the previous line.
        sfx.oneShots.Clear();
        string effects = string.Join(", ", Engine.Objects.Where(o => o.name.EndsWith("(Clone)")).Select(o => o.name + " at " + o.transform.position));
        return $"[{scene.name}] player {player.transform.position} v {body.linearVelocity} facing {(player.transform.localScale.x > 0 ? "right" : "left")}"
            + (enemy == null ? " | enemy gone" : $" | enemy x {enemy.transform.position.x:F2} {enemy.GetComponent<Animator>().state ?? "walking"}")
            + $" | camera x {cam.transform.position.x:F2}, background x {background.transform.position.x:F2}"
            + $" | trap {(invisTrap.GetComponent<SpriteRenderer>().enabled ? "shown" : "hidden")}, rock trigger {(rock.GetComponent<Animator>().triggers.Contains("Fall") ? "set" : "not set")}"
            + (axe == null ? " | axe gone" : $" | axe x {axe.transform.position.x:F2}, blade at {blade.transform.eulerAngles.z}")
            + $"\n  music {(music.isPlaying ? "playing" : "stopped")} {music.clip?.name}{(music.loop ? " looped" : "")} at {music.volume}"
            + $" | walk loop {(AudioManager.Instance.walkSoundSource.isPlaying ? "playing" : "off")} | one-shots: {shots} | effects: {effects}";
    }
}

/// <summary>
/// The engine's side of the walker's Death clip: its animation event calls Die when the clip ends.
/// </summary>
public class DeathClipEvent : MonoBehaviour
{
    const float clipLength = 0.5f;
    /// <summary>
    /// played grows only in frames whose Update sees the Death state, and it is never reset. Die is
    /// therefore called once the total reaches about 0.5 seconds, roughly 25 frames, and again on
    /// each later frame that still sees Death.
    /// </summary>
    float played;

    void Update()
    {
        if (GetComponent<Animator>().state == "Death" && (played += Time.deltaTime) >= clipLength)
        {
            GetComponent<WalkerEnemy>().Die();
        }
    }
}
