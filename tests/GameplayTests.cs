/*
 * Plays whole scenarios through the example's scenes by holding keys for counts of frames, then
 * checks positions, velocities, animator states, sounds and saved values. xUnit builds a new
 * instance for each test, and the constructor deletes the saved preferences, builds a fresh world
 * and runs one frame so that every Level component has had Start. Physics runs before Update in
 * each frame, so a velocity set by a key shows up in positions only from the next frame on, and
 * the frame counts below allow for that.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is global, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through frames and keys, as a player would.
/// </summary>
public class GameplayTests
{
    public GameplayTests()
    {
        // Without this, the lives and previous scene saved by an earlier test would carry over;
        // File.Delete does nothing when the file is missing.
        File.Delete("PlayerPrefs.txt");
        Game.Start();
        Run(1);
    }

    static Rigidbody2D Body => Game.player.GetComponent<Rigidbody2D>();
    static Animator PlayerAnimator => Game.player.GetComponent<Animator>();
    static AudioManager Audio => AudioManager.Instance;
    static string ActiveScene => SceneManager.GetActiveScene().name;
    static string[] Effects => Engine.Objects.Select(o => o.name).Where(n => n.EndsWith("(Clone)")).ToArray();

    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    static void MovePlayer(float x, float y)
    {
        Game.player.transform.position = new Vector3(x, y, 0);
    }

    static void Die()
    {
        // x 26 is in the middle of the gap between the grounds (24 to 28), so the player drops
        // onto the spikes; 60 frames is 1.2 seconds.
        MovePlayer(26, 0);
        Run(60);
    }

    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void RunMovesAtSpeedAndFacesTheWayItMoves()
    {
        // In the first D frame the velocity is set only after physics has run, so 10 of the 11
        // frames move the player 5 × 0.02 = 0.1, ending at x 1.
        Run(11, KeyCode.D);
        Assert.Equal(1f, Game.player.transform.position.x, 3);
        Assert.Equal(1f, Game.player.transform.localScale.x);
        Run(1, KeyCode.LeftArrow);
        Assert.Equal(-5f, Body.linearVelocity.x);
        Assert.Equal(-1f, Game.player.transform.localScale.x);
    }

    [Fact]
    public void JumpSoundsAndGravityFollowsTheKeyAndTheFall()
    {
        Run(1, KeyCode.W);
        Assert.Equal(10f, Body.linearVelocity.y);
        Assert.Equal(2f, Body.gravityScale);
        Assert.Contains(Audio.sfxSource.oneShots, s => s.clip == Game.jumpClip);
        Run(10, KeyCode.W);
        Assert.Equal(("Jump", 0.25f), (PlayerAnimator.state, PlayerAnimator.normalizedTime));
        Run(1);
        Assert.Equal(9f, Body.gravityScale);
        Run(8);
        Assert.True(Body.linearVelocity.y < 0);
        Assert.Equal(3f, Body.gravityScale);
        MovePlayer(0, 30);
        // Falling from y 30, the velocity should sit exactly at the maxFallSpeed cap of 15 set in
        // Level.
        Run(60);
        Assert.Equal(-15f, Body.linearVelocity.y);
        Assert.Equal(1f, PlayerAnimator.normalizedTime);
    }

    [Fact]
    public void StompKillsTheWalkerWithEffectsSoundAndBounce()
    {
        Animator enemyAnimator = Game.enemy.GetComponent<Animator>();
        MovePlayer(8, 3);
        // Waits up to 30 frames for the landing on the walker, because the frame it happens in
        // depends on the fall from y 3.
        for (int i = 0; i < 30 && enemyAnimator.state != "Death"; i++)
        {
            Run(1);
        }
        Assert.Equal("Death", enemyAnimator.state);
        Assert.False(Game.enemy.GetComponent<Collider2D>().enabled);
        Assert.Equal(new[] { "Smash(Clone)", "Impact Glowing(Clone)" }, Effects);
        Assert.Contains(Audio.sfxSource.oneShots, s => s.clip == Game.smashClip);
        Assert.Equal(10f, Body.linearVelocity.y);
        float x = Game.enemy.transform.position.x;
        Run(5);
        Assert.Equal(x, Game.enemy.transform.position.x);
        // These 30 frames after Death come to 0.6 seconds, past the 0.5 seconds that
        // DeathClipEvent waits before it calls Die.
        Run(25);
        Assert.True(Game.enemy == null);
    }

    [Fact]
    public void WalkerPatrolsBetweenItsBounds()
    {
        // Both bounds start at the walker's start x of 8. 400 frames is 8 seconds at speed 1, and
        // the 0.05 margin allows a step of 0.02 past each end.
        float min = 8, max = 8;
        for (int i = 0; i < 400; i++)
        {
            Run(1);
            min = Math.Min(min, Game.enemy.transform.position.x);
            max = Math.Max(max, Game.enemy.transform.position.x);
        }
        Assert.InRange(max, 10f, 10.05f);
        Assert.InRange(min, 5.95f, 6f);
    }

    [Fact]
    public void HazardLoadsTheDeathScreenAndSavesTheDeath()
    {
        Die();
        Assert.Equal("DeathScreen", ActiveScene);
        Assert.Equal(2, GameManager.Instance.x);
        Assert.Equal("Level", PlayerPrefs.GetString("PreviousScene", ""));
        Assert.Equal(2, PlayerPrefs.GetInt("HealthCounter", 0));
        Assert.Equal("Lives Left: 2", Game.livesText.GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("2", Game.deathText.GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void RRestartAndMenuLeadBackIntoTheGame()
    {
        Die();
        Run(1, KeyCode.R);
        Assert.Equal("Level", ActiveScene);
        Die();
        GameManager.Instance.RestartGame();
        Run(1);
        Assert.Equal("DeathScreen", ActiveScene);
        GameManager.Instance.LoadMainScene();
        Run(1);
        Assert.Equal("Level", ActiveScene);
        Die();
        // Game.Start builds a new world but keeps the preferences file, where Die saved Level as
        // the previous scene, so R reloads Level and the player is back at x 0. Compare the
        // warning when nothing was saved.
        Game.Start();
        Run(5, KeyCode.D);
        Run(1, KeyCode.R);
        Assert.Equal(0f, Game.player.transform.position.x);
    }

    [Fact]
    public void MusicLoopsAcrossLoadsAndVolumesApply()
    {
        AudioManager audio = Audio;
        Assert.True(audio.musicSource.isPlaying && audio.musicSource.loop);
        Assert.Same(Game.musicClip, audio.musicSource.clip);
        Run(10);
        float time = audio.musicSource.time;
        audio.PlayMusic(Game.musicClip);
        Assert.Equal(time, audio.musicSource.time);
        GameManager.Instance.RestartGame();
        Run(2);
        // The same AudioManager outlives the reload, and its music time keeps growing across it.
        Assert.Same(audio, AudioManager.Instance);
        Assert.True(audio.musicSource.time > time);
        audio.StopMusic();
        Assert.False(audio.musicSource.isPlaying);
        GameManager.Instance.RestartGame();
        Run(1);
        Assert.True(audio.musicSource.isPlaying);
        (audio.musicVolume, audio.sfxVolume, audio.walkSoundVolume) = (0.2f, 0.5f, 0.3f);
        audio.UpdateVolumes();
        Assert.Equal((0.2f, 0.5f, 0.3f), (audio.musicSource.volume, audio.sfxSource.volume, audio.walkSoundSource.volume));
        audio.PlaySFX(Game.jumpClip);
        // Source volume 0.5 times the one-shot's scale expects a scale of 1.
        Assert.Equal(0.5f, audio.sfxSource.volume * audio.sfxSource.oneShots.Last().volumeScale);
    }

    [Fact]
    public void WalkLoopPlaysWhileMovingOnTheGround()
    {
        AudioSource walk = Audio.walkSoundSource;
        Run(1, KeyCode.D);
        Assert.True(walk.isPlaying);
        Assert.Same(Game.walkClip, walk.clip);
        Run(1);
        Assert.False(walk.isPlaying);
        Run(1, KeyCode.D);
        Run(15, KeyCode.D, KeyCode.W);
        Assert.False(walk.isPlaying);
    }

    [Fact]
    public void VfxSpawnsAtThePointAndRemovesItself()
    {
        VFXManager.Instance.PlayVFX("Smash", new Vector3(3, 2, 0));
        GameObject effect = Engine.Objects.Single(o => o.name == "Smash(Clone)");
        Assert.Equal(new Vector3(3, 2, 0), effect.transform.position);
        // 20 frames is 0.4 seconds, before the prefab's 0.5 second destroyTime; the next 10 frames
        // bring the total to 0.6, past it.
        Run(20);
        Assert.False(effect == null);
        Run(10);
        Assert.True(effect == null);
    }

    [Fact]
    public void TrapsRevealAndFireOnEachEntry()
    {
        SpriteRenderer sprite = Game.invisTrap.GetComponent<SpriteRenderer>();
        Assert.False(sprite.enabled);
        MovePlayer(13, 0.5f);
        Run(1);
        Assert.True(sprite.enabled);
        Animator rock = Game.rock.GetComponent<Animator>();
        MovePlayer(17, 0.5f);
        Run(1);
        Assert.Contains("Fall", rock.triggers);
        // Resetting the trigger lets the second entry show. At x 20 the player's box (19.5 to
        // 20.5) is clear of the zone (16 to 18), so the pair leaves the touching set and the
        // return counts as a new entry.
        rock.ResetTrigger("Fall");
        MovePlayer(20, 0.5f);
        Run(1);
        MovePlayer(17, 0.5f);
        Run(1);
        Assert.Contains("Fall", rock.triggers);
    }

    [Fact]
    public void AxeDriftsLeftTurnsInStepsAndIsRemovedInTime()
    {
        float x = Game.axe.transform.position.x;
        Assert.Equal(60f, Game.blade.transform.eulerAngles.z);
        Run(10);
        // Speed 2 over 10 frames of 0.02 seconds moves the axe 0.4 to the left.
        Assert.Equal(x - 10 * 2 * 0.02f, Game.axe.transform.position.x, 3);
        Assert.Equal(60f, Game.blade.transform.eulerAngles.z);
        Run(1);
        // The blade holds 60 degrees for 10 frames, then jumps to 120 on the 11th.
        Assert.Equal(120f, Game.blade.transform.eulerAngles.z);
        Run(500);
        // 500 more frames pass the 10 second destroyTime, and the blade goes with its parent.
        Assert.True(Game.axe == null && Game.blade == null);
    }

    [Fact]
    public void CameraFollowsThePlayerAndTheBackgroundMovesByHalf()
    {
        Run(30, KeyCode.D);
        Assert.Equal(new Vector3(Game.player.transform.position.x, 2, -10), Game.cam.transform.position);
        Assert.Equal(Game.cam.transform.position.x * 0.5f, Game.background.transform.position.x, 3);
    }

    [Fact]
    public void NothingToReloadOrSpawnOnlyWarns()
    {
        Run(5, KeyCode.D);
        Assert.Contains("Previous scene is not set!", Log(() => Run(1, KeyCode.R)));
        Assert.Equal("Level", ActiveScene);
        // With no saved previous scene, R only warns: it neither reloads nor resets the player.
        Assert.NotEqual(0f, Game.player.transform.position.x);
        Assert.Contains("Warning: VFX 'Spark'", Log(() => VFXManager.Instance.PlayVFX("Spark", Vector3.one)));
        Assert.Empty(Effects);
    }

    [Fact]
    public void JumpAllowsAShortGraceAfterALedgeAndACooldown()
    {
        MovePlayer(23.5f, 0.5f);
        // From x 23.5 the first run ends near x 24.4, straddling the ground's right edge at 24,
        // and the jump is taken. After 16 frames the player is near 25.1, its box clear of the
        // edge since about x 24.5, and the jump is refused.
        Run(9, KeyCode.D);
        Run(1, KeyCode.D, KeyCode.W);
        Assert.Equal(10f, Body.linearVelocity.y);
        Game.Start();
        MovePlayer(23.5f, 0.5f);
        Run(16, KeyCode.D);
        Run(1, KeyCode.D, KeyCode.W);
        Assert.True(Body.linearVelocity.y < 0);
        Game.Start();
        Run(1, KeyCode.W);
        Run(1);
        Run(1, KeyCode.W);
        // Press, release, press: a single jump sound means the second press, two frames after the
        // first, was refused.
        Assert.Single(Audio.sfxSource.oneShots);
    }
}
