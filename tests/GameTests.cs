/*
 * Plays the game by starting it through Program.Start and feeding Program.Run the same typed
 * commands a player would use, then checks the resulting objects, settings and sounds. The
 * constructor redirects Console output into a StringWriter so Heard can count logged sounds, and
 * Dispose restores the real console. PlayerMovementController and PlayerInputController keep
 * settings in static fields that outlive a test instance, so the constructor resets them before
 * starting, and one test's changes to them do not carry into the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// Each test starts the example's game afresh and plays it through typed commands.
public partial class GameTests : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public GameTests()
    {
        Console.SetOut(log);
        PlayerMovementController.SlowCoeff = PlayerMovementController.BASE_SLOW_COEFF;
        PlayerInputController.ReadInput = PlayerInputController.CanChangeColor = true;
        Program.Start();
        Play("wait 1");
    }

    public void Dispose() => Console.SetOut(console);

    static void Play(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    /// <summary>
    /// Splits the whole log on a complete line such as "Sound jump" plus a newline; n such lines
    /// give n + 1 pieces, so two jump lines give 3 pieces and a count of 2.
    /// </summary>
    int Heard(string sound) => log.ToString().Split("Sound " + sound + Environment.NewLine).Length - 1;

    /// <summary>
    /// Compares Euclidean distance against 0.01; Vector3 positions passed here convert to Vector2,
    /// so z is not compared.
    /// </summary>
    static void AssertNear(Vector2 expected, Vector2 actual) => Assert.InRange(Vector2.Distance(expected, actual), 0, 0.01f);

    [Fact]
    public void GameStartsAtTheMenuAndEntersLevel1ThroughTheLoadingScreen()
    {
        Assert.Equal(new[] { "start", "exit" }, Host.All<Button>().Select(b => b.gameObject.name));
        Play("click start");
        Assert.Equal(1, Heard("UI click"));
        var levels = Host.All<LevelSelectButtonController>();
        Assert.Equal(new[] { "1", "2" }, levels.Select(b => b.GetComponentInChildren<TMP_Text>().text));
        Assert.False(levels[1].GetComponent<Button>().interactable);
        Assert.Equal(new Color(.75f, .75f, .75f), levels[1].GetComponent<Image>().color);
        Assert.DoesNotContain(Host.All<Button>(), b => b.gameObject.name == "start");

        var loading = Host.All<LoadingScreenController>().Single();
        var seen = new List<string>();
        Action started = () => seen.Add("started in " + LevelManager.CurrentLevelIndex);
        Action loaded = () => seen.Add($"loaded {LevelManager.CurrentLevelIndex} at {loading.transform.localPosition}");
        LevelManager.OnSceneChangeStarted += started;
        LevelManager.OnSceneLoaded += loaded;
        Play("click level 1");
        // Input is switched off as soon as a level is chosen and is expected back on once the
        // loading has finished.
        Assert.False(PlayerInputController.ReadInput);
        Play("wait 200");
        LevelManager.OnSceneChangeStarted -= started;
        LevelManager.OnSceneLoaded -= loaded;

        // The start event fires while the index is still 0, and the load event fires with the
        // loading screen still at showPos; only afterwards does it slide back to hidePos.
        Assert.Equal(new[] { "started in 0", $"loaded 1 at {loading.showPos}" }, seen);
        Assert.Equal(loading.hidePos, loading.transform.localPosition);
        Assert.True(PlayerInputController.ReadInput);
        AssertNear(new Vector2(0, 0.5f), PlayerController.instance.transform.position);
        Assert.Equal(new Vector2(0, 0.5f), PlayerController.LastCheckpoint);
        Assert.Null(Host.All<Tilemap>().Single(t => t.gameObject.name == "Spawns").GetTile(Vector3Int.zero));
        Assert.Equal(PlayerController.SlimeColorState.Green, PlayerController.instance.SlimeColor);
    }

    [Fact]
    public void ALockedLevelDoesNotLoad()
    {
        Play("click start");
        // OnPress is called directly, bypassing the non-interactable button, so the level-select
        // controller itself must refuse the locked level.
        Host.All<LevelSelectButtonController>()[1].OnPress();
        Play("wait 200");
        Assert.Equal(0, LevelManager.CurrentLevelIndex);
    }

    [Fact]
    public void ExitButtonQuits()
    {
        Play("click exit");
        Assert.Equal(1, Heard("UI click"));
        Assert.True(Host.quit);
    }

    [Fact]
    public void BackgroundScrollsByItsSpeedEachSecond()
    {
        var image = Host.All<RawImage>().Single();
        var start = image.uvRect.position;
        Play("wait 50");
        AssertNear(start + new Vector2(0.1f, 0.05f), image.uvRect.position);
    }
}
