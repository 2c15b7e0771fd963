using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests
{
    /// <summary>
    /// Every object made here carries a BoxCollider; the Hope test reads that collider's enabled
    /// flag, so without it GetComponent would return null there.
    /// </summary>
    static GameObject Make(string name, string tag = "Untagged")
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.AddComponent<BoxCollider>();
        return gameObject;
    }

    static void AssertScene(string name)
    {
        Assert.Equal(name, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void MenuKeepsOneManagerShowsCanvasesQuitsAndLoadsScenes()
    {
        // The scene names are listed in order, and the test expects NextScene to follow that
        // order: from Level1 it must reach Level2.
        Host.Reset("Menu", "Level1", "Level2");
        LevelSceneManager manager = Make("Manager").AddComponent<LevelSceneManager>();
        manager.manualCanvas = Make("Manual");
        manager.splashCanvas = Make("Splash");
        // The new canvas starts active, since the stub's GameObject starts with activeSelf true,
        // so the next assertion only passes if the manager hides it during this frame.
        Host.Frame();
        Assert.False(manager.manualCanvas.activeSelf);
        manager.ManualButtonClick();
        Assert.True(manager.manualCanvas.activeSelf);
        Assert.False(manager.splashCanvas.activeSelf);
        manager.BackToMenu();
        Assert.False(manager.manualCanvas.activeSelf);
        Assert.True(manager.splashCanvas.activeSelf);

        manager.LoadScene("Level1");
        AssertScene("Level1");
        // A second manager made after the scene load must be gone after one frame; copy == null
        // holds because the stub counts a destroyed object as null, while Instance must still be
        // the first manager.
        LevelSceneManager copy = Make("Manager").AddComponent<LevelSceneManager>();
        Host.Frame();
        Assert.True(copy == null);
        Assert.Same(manager, LevelSceneManager.Instance);

        // Escape and the frame must both come before the check, because the quit request is
        // expected from the frame's processing of the key.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.True(Application.quitRequested);
        manager.NextScene();
        AssertScene("Level2");
    }

    [Fact]
    public void LevelStartCountsFragmentsAndLoopsItsMusic()
    {
        // Console output is captured so that the fragment count the script prints can be searched
        // as text.
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Level level = Level.Load(3, 3);
        Host.Frame();
        Assert.Contains("Found 3 fragments in scene.", log.ToString());
        Assert.Equal(3, level.controller.fragmentsInScene);
        Assert.Equal("Level1Music", level.music.clip.name);
        Assert.True(level.music.loop && level.music.isPlaying);
    }

    [Fact]
    public void FragmentsFarFromThePlayerAreCulled()
    {
        Level level = Level.Load(2, 2);
        // Culling is expected to go by distance from the player: x = 500 takes fragment 1 out.
        // Moving the player there later must swap the two flags, so a culled fragment has to come
        // back.
        level.fragments[1].transform.position = new Vector3(500, 2, 0);
        Host.Frame();
        Assert.True(level.fragments[0].activeSelf);
        Assert.False(level.fragments[1].activeSelf);
        level.player.transform.position = new Vector3(500, 2, 0);
        Host.Frame();
        Assert.False(level.fragments[0].activeSelf);
        Assert.True(level.fragments[1].activeSelf);
    }

    [Fact]
    public void CollectCountsHidesCopiesEffectAndCompletesOnce()
    {
        Level level = Level.Load(3, 2);
        Host.Frame();
        // While invulnerable is positive, touching a fragment must do nothing: it stays active and
        // no clip plays.
        level.playerScript.invulnerable = 1;
        Host.Enter(level.fragments[0], level.player);
        Assert.True(level.fragments[0].activeSelf);
        Assert.Empty(level.effects.played);

        level.playerScript.invulnerable = 0;
        // The position is read before collecting so it can be compared with the collect effect's
        // clone, whose name gets "(Clone)" from the stub's Instantiate.
        Vector3 place = level.fragments[0].transform.position;
        level.CollectAll();
        Assert.False(level.fragments[0].activeSelf);
        Assert.Equal(3, level.controller.fragmentsCollected);
        // With Load(3, 2), "Completed" is expected once, right after the second collection. The
        // third collection still counts (three collected) but plays only "Collect".
        Assert.Equal(new[] { "Collect", "Collect", "Completed", "Collect" }, level.effects.played.Select(c => c.name));
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "CollectEffect(Clone)" && t.position == place);
    }

    [Fact]
    public void FragmentsJitterAroundTheirDriftingAnchorAndAnimateLater()
    {
        Level level = Level.Load(2, 2);
        // The z of 3 is expected to be dropped: after 2.5 s this fragment must sit within 1 unit
        // in x and y of (10, 5, 0), with z exactly 0.
        level.fragments[0].transform.position = new Vector3(10, 5, 3);
        Collectable dropped = level.fragments[1].GetComponent<Collectable>();
        // With the jitter set to zero, the dropped fragment moves only by its velocity, so its
        // drift can be measured.
        Host.Set(dropped, "jitterDistance", 0f);
        Host.Frame();
        // After one frame the animator is still off. It must be on after the 2.5 s run.
        Assert.False(level.fragments[0].GetComponent<Animator>().enabled);
        dropped.velocity = new Vector3(2, 2);
        Host.Run(2.5f);

        foreach (GameObject wild in new[] { level.fragments[0], level.darkFragment })
        {
            Vector3 anchor = wild == level.darkFragment ? new Vector3(-3, 0, 0) : new Vector3(10, 5, 0);
            Vector3 offset = wild.transform.position - anchor;
            Assert.True(Math.Abs(offset.x) <= 1 && Math.Abs(offset.y) <= 1 && offset.z == 0, offset.ToString());
            Assert.True(wild.GetComponent<Animator>().enabled);
        }
        // A starting velocity of (2, 2) must fall to between 0 and 0.01 in x within 2.5 s. The x
        // drift must stay between 0.5 and 0.7, far below the 2 × 2.5 = 5 units a constant velocity
        // would give.
        Assert.True(dropped.velocity.x < 0.01f && dropped.velocity.x > 0);
        Vector3 drift = level.fragments[1].transform.position - new Vector3(10, 2, 0);
        Assert.True(drift.x > 0.5f && drift.x < 0.7f && drift.y > 0.5f, drift.ToString());
    }

    [Fact]
    public void HitDropsHeldFragmentsAndMakesThePlayerInvulnerable()
    {
        Level level = Level.Load(3, 3);
        // The clone is made before anything is collected; it serves as a second hazard later,
        // while the player is invulnerable.
        GameObject secondHazard = Object.Instantiate(level.darkFragment);
        Host.Frame();
        level.CollectAll();
        // Read before the touch, because the hazard is expected to be destroyed by it and then
        // compares equal to null.
        Vector3 hazardPlace = level.darkFragment.transform.position;

        Host.Enter(level.darkFragment, level.player);
        Assert.Equal("Hurt", level.effects.played.Last().name);
        // A hit is expected to give more than 1.9 s of invulnerability, a push with positive x
        // velocity, and to scatter every held fragment back out, active and moving in x at 1 or
        // more.
        Assert.True(level.playerScript.invulnerable > 1.9f);
        Assert.True(level.player.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.True(level.darkFragment == null);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "HitEffect(Clone)" && t.position == hazardPlace);
        Assert.All(level.fragments, f => Assert.True(f.activeSelf && f.GetComponent<Collectable>().velocity.x >= 1));
        Host.Frame();
        Assert.Equal("0 / 3", level.hud.text);

        // During the invulnerability, neither the second hazard nor a fragment may take effect:
        // the hazard survives and the HUD stays "0 / 3".
        Host.Enter(secondHazard, level.player);
        Host.Enter(level.fragments[0], level.player);
        Host.Frame();
        Assert.True(secondHazard != null);
        Assert.Equal("0 / 3", level.hud.text);
        // Two seconds outlast the more-than-1.9 s invulnerability, after which the same fragment
        // must count, giving "1 / 3".
        Host.Run(2);
        Host.Enter(level.fragments[0], level.player);
        Host.Frame();
        Assert.Equal("1 / 3", level.hud.text);
    }

    [Fact]
    public void HudShowsTheCountAndCyclesItsImages()
    {
        Level level = Level.Load(3, 3);
        Host.Frame();
        Assert.Equal("0 / 3", level.hud.text);
        // Only active objects are found by the stub's FindObjectsOfType, so this lists the HUD
        // images currently shown; after 0.6 s Image2 must replace Image1.
        string[] Shown() => Object.FindObjectsOfType<Image>().Select(i => i.name).Where(n => n.StartsWith("Image")).ToArray();
        Assert.Equal(new[] { "Image1" }, Shown());
        Host.Run(0.6f);
        Assert.Equal(new[] { "Image2" }, Shown());
        Host.Enter(level.fragments[0], level.player);
        Host.Frame();
        Assert.Equal("1 / 3", level.hud.text);
    }

    [Fact]
    public void GateLightsWithEnoughFragmentsAndLoadsTheNextLevelWithoutAGame()
    {
        Level level = Level.Load(2, 2);
        // Turning playGame off makes the lit gate load the next scene directly rather than start
        // the memory game.
        Host.Set(level.gate.GetComponent<Gate>(), "playGame", false);
        Host.Frame();
        // Entering with too few fragments must neither load a scene, light the gate nor create the
        // GateParticles object.
        Host.Enter(level.gate, level.player);
        AssertScene("Level1");
        Assert.False(level.GateLit);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "GateParticles");

        level.CollectAll();
        Assert.True(level.GateLit);
        Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "GateParticles");
        Host.Enter(level.gate, level.player);
        AssertScene("Level2");
    }

    [Fact]
    public void MemoryGameFromTheGateLoadsTheNextSceneWhenRepeated()
    {
        Level level = Level.Load(1, 1);
        Host.Frame();
        level.CollectAll();
        // The horizontal axis is held before entering the gate, so the zero velocity checked below
        // shows the gate stopping the player rather than a simple lack of input.
        Host.SetAxis("Horizontal", 1);
        Host.Enter(level.gate, level.player);
        Host.Frame();
        Assert.Equal(Vector3.zero, level.player.GetComponent<Rigidbody>().velocity);
        Assert.True(level.memCanvas.activeSelf);

        int first = level.WatchOrder()[0];
        // (first + 1) % tiles.Length differs from first whenever there are at least two tiles, so
        // this pick is wrong and the scene must stay Level1.
        level.memGame.PickTile((first + 1) % level.tiles.Length);
        AssertScene("Level1");
        // The order is read again after the miss, and the scene may change only on the fourth
        // correct pick.
        int[] order = level.WatchOrder().ToArray();
        Assert.Equal(Level.OrderLength, order.Length);
        level.memGame.PickTile(order[0]);
        level.memGame.PickTile(order[1]);
        level.memGame.PickTile(order[2]);
        AssertScene("Level1");
        level.memGame.PickTile(order[3]);
        AssertScene("Level2");
    }

    [Fact]
    public void HopeAppearsOnlyWhenEveryFragmentIsHeld()
    {
        // Load(2, 1) gives two fragments. Hope must stay hidden, with renderer and collider off,
        // after the first one, and appear only once both are held.
        Level level = Level.Load(2, 1);
        GameObject hope = Make("Hope");
        MeshRenderer render = hope.AddComponent<MeshRenderer>();
        hope.AddComponent<Hope>();
        Host.Frame();
        Host.Enter(level.fragments[0], level.player);
        Host.Frame();
        Assert.False(render.enabled || hope.GetComponent<BoxCollider>().enabled);
        Host.Enter(level.fragments[1], level.player);
        Host.Frame();
        Assert.True(render.enabled && hope.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void BridgeBreaksAfterThePlayersTotalStay()
    {
        Host.Reset();
        GameObject bridge = Make("Bridge");
        bridge.AddComponent<BridgeBreak>();
        // The Crate carries the Player tag but not the name; the object named Player keeps Make's
        // default tag.
        GameObject other = Make("Crate", "Player");
        GameObject player = Make("Player");
        // Each step runs one frame and then reports the visitor as staying, repeated seconds /
        // FrameTime times.
        void StayFor(GameObject visitor, float seconds)
        {
            for (int i = 0; i < seconds / Host.FrameTime; i++)
            {
                Host.Frame();
                Host.Stay(bridge, visitor);
            }
        }
        // The Crate's 6 s must not break the bridge, while the object named Player must break it
        // after 3 + 2.1 = 5.1 s in total. The bridge should still stand after 3 s and a one-second
        // gap, so the gap must not reset the total.
        StayFor(other, 6);
        StayFor(player, 3);
        Host.Run(1);
        Assert.True(bridge.activeSelf);
        StayFor(player, 2.1f);
        Assert.False(bridge.activeSelf);
    }

    [Fact]
    public void CamerasFollowThePlayerFasterWhenItIsFast()
    {
        Level level = Level.Load(1, 1);
        GameObject[] cameras = { Make("Camera"), Make("Camera2") };
        cameras[0].AddComponent<CameraTracking>();
        cameras[1].AddComponent<FollowPlayer>();
        // Both cameras start at z = -10 and must end within 0.01 of (8, 4, -10) after 2 s, so they
        // keep their z while closing the gap in x and y.
        level.player.transform.position = new Vector3(8, 4, 0);
        cameras[0].transform.position = cameras[1].transform.position = new Vector3(0, 0, -10);
        Host.Run(2);
        Assert.All(cameras, c => Assert.True(Vector3.Distance(c.transform.position, new Vector3(8, 4, -10)) < 0.01f));

        // At speed 30 with the axis held, each camera must trail the player by 2.5 to 4 units in x
        // after 1 s.
        Host.Set(level.playerScript, "speed", 30f);
        Host.SetAxis("Horizontal", 1);
        Host.Run(1);
        Assert.All(cameras, c => Assert.InRange(level.player.transform.position.x - c.transform.position.x, 2.5f, 4));
    }

    [Fact]
    public void PlayerEnteringFillsEmptyDecoySlotsThatThenFly()
    {
        Host.Reset();
        // The prefab is made through Host rather than Make, so it is not added to the scene the
        // way a GameObject built with Make is.
        GameObject prefab = Host.Prefab("FakeFragment");
        prefab.AddComponent<FakeFragment>();
        VoiceOfDepression voice = Make("Voice").AddComponent<VoiceOfDepression>();
        voice.fakeFragprefab = prefab;
        voice.Projectiles = new GameObject[3];
        GameObject player = Make("Player", "Player");
        // The first entry fills all three empty slots. The second must keep slot 0 and refill slot
        // 1, which was destroyed and so compares equal to null.
        Host.Enter(voice.gameObject, player);
        GameObject kept = voice.Projectiles[0];
        Object.Destroy(voice.Projectiles[1]);
        Host.Enter(voice.gameObject, player);
        Assert.Same(kept, voice.Projectiles[0]);
        // Each decoy must appear at x = 37.8 with y between 10.5 and 39.2, then be past x = 40
        // after 5.2 s.
        Assert.All(voice.Projectiles, p => Assert.True(p != null && p.transform.position.x == 37.8f && p.transform.position.y >= 10.5f && p.transform.position.y <= 39.2f));

        Host.Run(5.2f);
        Assert.All(voice.Projectiles, p => Assert.True(p.transform.position.x > 40));
    }

    [Fact]
    public void TextTriggerFadesInOnceThenOutAndCanBeDeactivated()
    {
        Host.Reset();
        GameObject text = Make("Text");
        Animator animator = text.AddComponent<Animator>();
        text.SetActive(false);
        TextTrigger trigger = Make("Trigger").AddComponent<TextTrigger>();
        // The trigger's text and displayTime are written through Host.Set, here the inactive Text
        // object and 2 s.
        Host.Set(trigger, "text", text);
        Host.Set(trigger, "displayTime", 2f);
        GameObject player = Make("Player", "Player");
        Host.Frame();
        Host.Enter(trigger.gameObject, player);
        Assert.True(text.activeSelf);
        Host.Run(1);
        // A second entry one second later must not repeat "FadeIn"; "FadeOut" must follow by the 3
        // s mark, after the 2 s displayTime.
        Host.Enter(trigger.gameObject, player);
        Assert.Equal(new[] { "FadeIn" }, animator.triggers);
        Host.Run(2);
        Assert.Equal(new[] { "FadeIn", "FadeOut" }, animator.triggers);

        text.AddComponent<DeactivateEventScript>().deactivate();
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void QuoteFadesInWaitsAndFadesOut()
    {
        Host.Reset();
        GameObject quote = Make("Quote");
        FadeInOut fade = quote.AddComponent<FadeInOut>();
        TextMeshPro text = quote.AddComponent<TextMeshPro>();
        SpriteRenderer bubble = quote.AddComponent<SpriteRenderer>();
        Host.Set(fade, "text", text);
        Host.Set(fade, "bubble", bubble);
        // After a five-second show, alpha must be near 1 by 1.5 s and near 0 by 5 s, while the
        // object stays active.
        fade.ShowForTime(5);
        Host.Run(1.5f);
        Assert.True(text.color.a > 0.95f && bubble.color.a > 0.95f);
        Host.Run(3.5f);
        Assert.True(text.color.a < 0.05f && bubble.color.a < 0.05f);
        Assert.True(quote.activeSelf);

        // Only this explicit FadeOut is expected to deactivate the object, within 1.6 s.
        fade.FadeOut();
        Host.Run(1.6f);
        Assert.False(quote.activeSelf);
    }

    [Fact]
    public void DropdownChoiceSetsTheSkybox()
    {
        Host.Reset();
        GameObject menu = Make("SkyboxDropdown");
        Dropdown dropdown = menu.AddComponent<Dropdown>();
        SkyboxChanger changer = menu.AddComponent<SkyboxChanger>();
        changer.Skyboxes = new[] { new Material(), new Material() };
        Host.Frame();
        // The dropdown's value is set before ChangeSkybox runs, so index 1 picks the second
        // material as the skybox.
        dropdown.value = 1;
        changer.ChangeSkybox();
        Assert.Same(changer.Skyboxes[1], RenderSettings.skybox);
    }

    [Fact]
    public void TextFixerPutsItsMeshOnTheTextLayer()
    {
        Host.Reset();
        GameObject text = Make("Text");
        MeshRenderer render = text.AddComponent<MeshRenderer>();
        text.AddComponent<TextFixer>();
        Host.Frame();
        // The renderer's sortingLayerName starts as "Default" in the stub, so "Text" here shows
        // that TextFixer set it.
        Assert.Equal("Text", render.sortingLayerName);
    }

    [Fact]
    public void PlayerMovesAndJumpsByInputUntilInputIsOff()
    {
        Level level = Level.Load(1, 1);
        Rigidbody body = level.player.GetComponent<Rigidbody>();
        Host.SetAxis("Horizontal", -1);
        // Holding the axis at -1 for 1 s must move the player to x ≈ -10. The jump frame must then
        // give a velocity of (-10, 10, 0).
        Host.Run(1);
        Assert.InRange(level.player.transform.position.x, -10.1f, -9.9f);
        Host.Press("Jump");
        Host.Frame();
        Assert.Equal(new Vector3(-10, 10, 0), body.velocity);

        // With input off, neither Jump nor the earlier velocity may move the player at all over
        // 0.5 s.
        level.playerScript.ToggleInput(false);
        Vector3 stopped = level.player.transform.position;
        Host.Press("Jump");
        Host.Run(0.5f);
        Assert.Equal(stopped, level.player.transform.position);
        // The invulnerability countdown must keep running while input is off, reaching zero or
        // below within 0.2 s.
        level.playerScript.invulnerable = 0.1f;
        Host.Run(0.2f);
        Assert.True(level.playerScript.invulnerable <= 0);
    }
}
