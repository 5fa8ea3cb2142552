// The host: does the engine's part for the game. It loads scene 0, then reads commands from
// standard input, one a line, turns them into input and UI clicks, and runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text commands in place of the engine's own loop. Start registers the scene
/// builders, so their order gives the build indexes, and loads scene 0. Main runs one frame first
/// and then one command per input line. Run turns a command into a held Move value, a performed
/// action or a button press. It then steps Host.Frame at least once and returns a status line built
/// from the active scene and the live components. The loop ends at the end of input, or once
/// Host.quit is set, for example by Application.Quit.
/// </summary>
public static class Program
{
    /// <summary>
    /// Returned, with no frame run, for an empty line, an unknown word or a wait whose count is not
    /// a whole number.
    /// </summary>
    const string Usage = "commands: left, right, stop, jump, interact, lens, pause, click start|exit|level N|resume|menu, wait N, look";

    /// <summary>
    /// Command words that fire an action once through Perform; the values are action names looked
    /// up in Controls.
    /// </summary>
    static readonly Dictionary<string, string> Actions = new Dictionary<string, string>
    {
        ["jump"] = "Jump", ["interact"] = "Interact", ["lens"] = "Button", ["pause"] = "Pause",
    };

    public static void Main()
    {
        Start();
        // One frame first, so that scene 0's scripts have had Start before the first status is
        // printed.
        Console.WriteLine(Run("wait 1"));
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        Host.Clear();
        // Must come before any level is built, because Scenes.Level hands this asset to every
        // PlayerInputController; the file is read from beside the executable.
        Scenes.Controls = UnityEngine.InputSystem.InputActionAsset.FromJson(
            File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Controls.inputactions")));
        // The order of registration is the build index: MainMenu 0, Level1 1, Level2 2, which the
        // levelIndex values set in Scenes rely on.
        Host.AddScene("MainMenu", Scenes.MainMenu);
        Host.AddScene("Level1", Scenes.Level1);
        Host.AddScene("Level2", Scenes.Level2);
        SceneManager.LoadScene(0);
    }

    // Runs one command and at least one frame, then gives the status line.
    public static string Run(string line)
    {
        // Runs of spaces are dropped, so "click  level 2" gives the command "click" and the
        // argument "level 2".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault(), argument = string.Join(" ", words.Skip(1));
        // Only "wait" changes this; "wait 0" or "wait -3" still runs one frame through the
        // Math.Max below.
        int frames = 1;
        // look runs no frame; left and right hold a value on Move that stays until stop holds
        // zero, while the words in Actions fire only once.
        if (command == "look")
            return Look();
        else if (command == "left" || command == "right" || command == "stop")
            Scenes.Controls.FindAction("Move").Hold(command == "left" ? Vector2.left : command == "right" ? Vector2.right : Vector2.zero);
        else if (command != null && Actions.ContainsKey(command))
            Scenes.Controls.FindAction(Actions[command]).Perform();
        else if (command == "click")
            Click(argument);
        else if (command != "wait" || !int.TryParse(argument, out frames))
            return Usage;
        // "wait 50" runs 50 frames, which is one second of game time at FrameTime 0.02 and
        // timeScale 1; it stops early once quit is set.
        for (int i = 0; i < Math.Max(frames, 1) && !Host.quit; i++)
            Host.Frame();
        return Status();
    }

    // A click reaches only a button that is shown and interactable.
    static void Click(string name)
    {
        // Host.All skips inactive objects, so buttons inside a hidden panel or level select cannot
        // be found.
        var button = Host.All<Button>().FirstOrDefault(b => b.gameObject.name == name && b.interactable);
        // The handler is called directly: "level N" goes to that button's own controller, and the
        // other names go to the first controller of that type.
        if (button == null)
            Console.WriteLine("no button " + name);
        else if (name.StartsWith("level"))
            button.GetComponent<LevelSelectButtonController>().OnPress();
        else if (name == "start")
            Host.All<MenuController>().First().StartGame();
        else if (name == "exit")
            Host.All<MenuController>().First().Exit();
        else if (name == "resume")
            Host.All<PauseMenuController>().First().CloseMenu();
        else if (name == "menu")
            Host.All<PauseMenuController>().First().ReturnToMenu();
    }

    static string Status()
    {
        // ReadInput is false from the start of LevelManager.ChangeScene until the loading screen
        // is hidden again.
        var scene = SceneManager.GetActiveScene().name + (PlayerInputController.ReadInput ? "" : " (loading)");
        var player = PlayerMovementController.instance;
        // With no player this is a menu; the level select counts as shown only when its buttons
        // are active, and each one is listed with its label and whether it is interactable.
        if (player == null)
            return scene + ": " + (Host.All<LevelSelectButtonController>().Any() ? "level select" : "buttons")
                + string.Concat(Host.All<LevelSelectButtonController>().Select(b => $" | level {b.GetComponentInChildren<TMP_Text>().text} "
                + (b.GetComponent<Button>().interactable ? "open" : "locked")));
        // The block's state is the index of the tilemap's colour in BLOCK_COLORS, cast to the
        // enum; a colour not in the table prints as -1.
        var block = Host.All<ColorBlockController>().FirstOrDefault()?.GetComponent<UnityEngine.Tilemaps.Tilemap>();
        var wheel = Host.All<ColorWheelController>().FirstOrDefault();
        // The position is cast to Vector2 so that z is left out.
        return $"{scene} t={Time.time:0.00} pos {(Vector2)player.transform.position} vel {player.rb.linearVelocity}"
            + (player.grounded ? " grounded" : " airborne") + $" slime {PlayerController.instance.SlimeColor}"
            + $" speed {PlayerMovementController.MoveSpeed} jump {PlayerMovementController.JumpHeight} gravity {player.rb.gravityScale}"
            + $" slow {PlayerMovementController.SlowCoeff}"
            + (block == null ? "" : $" block {(ColorBlockController.ColorBlockState)Array.IndexOf(ColorBlockController.BLOCK_COLORS, block.color)}")
            + (wheel == null ? "" : $" wheel {wheel.transform.rotation.eulerAngles.z:0.#}") + $" timeScale {Time.timeScale}";
    }

    // Every active object, its position and its visible state.
    static string Look() => string.Join("\n", Host.All<Transform>().Select(t => $"{t.gameObject.name} {t.position}"
        + string.Concat(t.gameObject.GetComponents<Component>()
            .Where(c => c is SpriteRenderer || c is Animator || c is Image || c is RawImage || c is Button || c is TMP_Text || c is UnityEngine.Tilemaps.Tilemap)
            .Select(c => ", " + c))));
}
