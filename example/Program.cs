// The example: does Unity's part for one level through the stand-in host (stubs/Host.cs). It builds the
// objects that the level's scene would hold, runs frames, sends the player's touches and prints what the
// scripts show.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Level.Load builds a level with three fragments, all three required; then 0.5 s runs as 25 frames
// of 0.02 s. The first frame awakes and starts everything Load built, and the print reads
// whichever clip the music source holds by then.
Level level = Level.Load(3, 3);
Host.Run(0.5f);
Console.WriteLine("Music: " + level.music.clip.name + (level.music.loop ? ", on loop" : ""));

// With the axis held at 1, each Update sets velocity.x to 10 and each frame moves the body 0.2, so
// 25 frames add about 5 to x while input is enabled.
Host.SetAxis("Horizontal", 1);
Host.Run(0.5f);
// Released here, or every later frame would keep walking the player.
Host.SetAxis("Horizontal", 0);
Console.WriteLine("Player walked to " + level.player.transform.position);

level.CollectAll();
Console.WriteLine("Gate lit: " + level.GateLit);

// If the hit reaches Player.Damaged, invulnerable becomes 2 and this frame's Update lowers it to
// 1.98. That is above 2 - 0.3 = 1.7, so input is skipped and the knockback velocity survives the
// frame: magnitude 15, pointing from the dark fragment to the player.
Host.Enter(level.darkFragment, level.player);
Host.Frame();
Console.WriteLine("Hit: player knocked back at " + level.player.GetComponent<Rigidbody>().velocity + ", invulnerable " + level.playerScript.invulnerable.ToString("F2") + " s");
Console.WriteLine("HUD: " + level.hud.text + ", gate lit: " + level.GateLit);

// 105 frames, or 2.1 s, outlast the 2 s of invulnerability, so it has run out before the fragments
// are entered again.
Host.Run(2.1f);
// Host.Touch skips any fragment whose object is null or inactive, so only fragments still live can
// count again.
level.CollectAll();
Console.WriteLine("Gate lit: " + level.GateLit);

Host.Enter(level.gate, level.player);
// The order is read before any pick, since PickTile ignores picks until every step has been shown.
List<int> order = level.WatchOrder();
Console.WriteLine("Memory game shows the order " + string.Join(", ", order));
// Picks the tiles in the shown order; a wrong pick would restart the game with a new random order.
order.ForEach(level.memGame.PickTile);
// Shows the build-order name of whatever scene is active after the last pick.
Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().name);

// The objects of one level scene, with the values its scene file would set.
public class Level
{
    /// <summary>
    /// WatchOrder derives its frame count from these, so they must match the values Load writes
    /// into MemoryOrder.
    /// </summary>
    public const int OrderLength = 4;
    public const float ShowTime = 0.5f;

    public GameObject player, darkFragment, gate, memCanvas;
    public GameObject[] fragments;
    public Player playerScript;
    public LevelController controller;
    public MemoryOrder memGame;
    public AudioSource music, effects;
    public TextMeshProUGUI hud;
    public Image[] tiles;
    public Material onMaterial;

    /// <summary>
    /// True only while the gate's renderer holds the exact material Load made as onMaterial.
    /// </summary>
    public bool GateLit => gate.GetComponent<MeshRenderer>().material == onMaterial;

    // The menu scene leaves its LevelSceneManager behind, and its start button loads the level.
    public static Level Load(int fragmentCount, int fragmentsRequired)
    {
        // Clears every object and makes Menu, at build index 0, the active scene, so each Load
        // starts from nothing.
        Host.Reset("Menu", "Level1", "Level2");
        LevelSceneManager manager = new GameObject("LevelSceneManager").AddComponent<LevelSceneManager>();
        manager.manualCanvas = new GameObject("ManualCanvas");
        manager.splashCanvas = new GameObject("SplashCanvas");
        // This frame runs the manager's Awake and Start while Menu is active.
        // SceneManager.LoadScene destroys every object not marked kept, so the manager only
        // outlives the next line if those calls keep it.
        Host.Frame();
        // Everything below is made after the load, which would otherwise destroy it.
        manager.LoadScene("Level1");

        Level level = new Level();
        level.player = new GameObject("Player") { tag = "Player" };
        level.player.AddComponent<Rigidbody>();
        level.player.AddComponent<BoxCollider>();
        level.playerScript = level.player.AddComponent<Player>();

        GameObject sound = new GameObject("SoundManager");
        level.music = sound.AddComponent<AudioSource>();
        level.effects = sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Host.Set writes private serialized fields by reflection; a misspelled name makes
        // GetField return null and the call throw.
        Host.Set(soundManager, "musicSource", level.music);
        Host.Set(soundManager, "effectsSource", level.effects);
        // Index 0 holds the clip named MenuMusic and index 1 Level1Music, matching the level
        // number 1 set on the controller below.
        Host.Set(soundManager, "levelMusic", new[] { Clip("MenuMusic"), Clip("Level1Music") });
        Host.Set(soundManager, "collectSound", Clip("Collect"));
        Host.Set(soundManager, "hurtSound", Clip("Hurt"));
        Host.Set(soundManager, "completedSound", Clip("Completed"));

        level.controller = new GameObject("LevelController").AddComponent<LevelController>();
        Host.Set(level.controller, "fragmentsRequired", fragmentsRequired);
        Host.Set(level.controller, "level", 1);

        // One prefab shared by every fragment; it is kept out of the scene, so it gets no frames
        // and is not found.
        GameObject collectEffect = Host.Prefab("CollectEffect");
        level.fragments = new GameObject[fragmentCount];
        for (int i = 0; i < fragmentCount; i++)
        {
            // Fragments sit at height 2 and x = 5, 10 and 15 for i = 0, 1 and 2.
            level.fragments[i] = Fragment("Fragment" + i, new Vector3(5 * (i + 1), 2, 0));
            Host.Set(level.fragments[i].AddComponent<Collectable>(), "collectEffect", collectEffect);
        }
        // At x = -3, so Damaged pushes a player standing to its right further right.
        level.darkFragment = Fragment("DarkFragment", new Vector3(-3, 0, 0));
        Host.Set(level.darkFragment.AddComponent<DarkFragment>(), "hitEffect", Host.Prefab("HitEffect"));

        level.hud = new GameObject("CollectableCounterText").AddComponent<TextMeshProUGUI>();
        for (int i = 1; i <= 3; i++)
        {
            new GameObject("Image" + i).AddComponent<Image>();
        }
        new GameObject("HUD").AddComponent<CollectableCounter>();

        level.memCanvas = new GameObject("MemoryGameCanvas");
        level.memGame = level.memCanvas.AddComponent<MemoryOrder>();
        level.tiles = new Image[4];
        for (int i = 0; i < level.tiles.Length; i++)
        {
            level.tiles[i] = new GameObject("Tile" + i).AddComponent<Image>();
        }
        Host.Set(level.memGame, "tiles", level.tiles);
        Host.Set(level.memGame, "orderLength", OrderLength);
        Host.Set(level.memGame, "showTime", ShowTime);
        // Host.Live skips inactive objects, so MemoryOrder gets no Update and shows nothing until
        // something activates this canvas.
        level.memCanvas.SetActive(false);

        level.gate = new GameObject("Gate");
        level.gate.transform.position = new Vector3(30, 0, 0);
        level.gate.AddComponent<MeshRenderer>();
        level.gate.AddComponent<BoxCollider>();
        Gate gate = level.gate.AddComponent<Gate>();
        level.onMaterial = new Material { name = "GateOn" };
        Host.Set(gate, "onMaterial", level.onMaterial);
        Host.Set(gate, "offMaterial", new Material { name = "GateOff" });
        Host.Set(gate, "onParticles", new GameObject("GateParticles"));
        Host.Set(gate, "memGame", level.memGame);
        Host.Set(gate, "memGameParent", level.memCanvas);
        Host.Set(gate, "nextLevel", "Level2");
        return level;
    }

    // A fragment-like object: animated, with a trigger collider.
    static GameObject Fragment(string name, Vector3 position)
    {
        GameObject fragment = new GameObject(name);
        fragment.transform.position = position;
        fragment.AddComponent<Animator>();
        fragment.AddComponent<BoxCollider>();
        return fragment;
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public void CollectAll()
    {
        // Each fragment gets one Enter and one frame, so its scripts can update the HUD before the
        // next touch.
        foreach (GameObject fragment in fragments)
        {
            Host.Enter(fragment, player);
            Host.Frame();
            Console.WriteLine("HUD: " + hud.text);
        }
    }

    // Runs frames while the memory game shows its order, and reads the order off the lit tiles.
    public List<int> WatchOrder()
    {
        List<int> order = new List<int>();
        int lastLit = -1;
        // (4 * 2 + 1) * 0.5 / 0.02 = 225, so frames 0 to 225 are checked. The eight half-second
        // steps take 200 frames, and the spare step's worth covers the wait after the last one.
        for (int frame = 0; frame <= (OrderLength * 2 + 1) * ShowTime / Host.FrameTime; frame++)
        {
            // A bright tile has alpha 1 and a dimmed one 0.3; -1 means every tile is dim.
            int lit = Array.FindIndex(tiles, tile => tile.color.a == 1);
            // Counting only changes keeps a lit tile from being added once per frame. The dim step
            // between two shows resets lastLit to -1, so a tile shown twice in a row is still
            // added twice.
            if (lit >= 0 && lit != lastLit)
            {
                order.Add(lit);
            }
            lastLit = lit;
            Host.Frame();
        }
        return order;
    }
}
