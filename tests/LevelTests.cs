/*
 * Checks a loaded level by placing the player with MoveTo, cycling the colour lens and advancing
 * the game with waits, then reading velocities, movement settings, tiles, sounds and scene names.
 * EnterLevel skips the menu and waits 200 times, enough for the loading screen to finish. Where a
 * test builds extra objects, it creates them inactive, injects private fields through Host.Set and
 * only then activates them, so the fields are set before activation. Lens presses step the block
 * colour through Blue, Yellow, Orange, Purple, Red and Green, the order the lens test checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;
using static PlayerController.SlimeColorState;

public partial class GameTests
{
    static PlayerMovementController Player => PlayerMovementController.instance;
    static Animator PlayerAnimator => Player.GetComponent<Animator>();

    static void EnterLevel(int index)
    {
        LevelManager.LoadScene(index);
        Play("wait 200");
    }

    static void MoveTo(float x, float y = 0.5f) => Player.transform.position = new Vector3(x, y, 0);

    /// <summary>
    /// Presses are spaced 30 waits apart because a press straight after another is ignored, as the
    /// lens test shows with one sound for two presses.
    /// </summary>
    static void CycleLens(int presses)
    {
        for (int i = 0; i < presses; i++)
            Play("lens", "wait 30");
    }

    /// <summary>
    /// Order is move speed, jump height, gravity scale and slow coefficient; with no block effect
    /// the tests expect 6, 5, 1 and 0.2.
    /// </summary>
    static float[] Effects() => new[] { PlayerMovementController.MoveSpeed, PlayerMovementController.JumpHeight,
        Player.rb.gravityScale, PlayerMovementController.SlowCoeff };

    [Fact]
    public void WalkingClosesAFifthOfTheGapEachStepAndStopsWhenReleased()
    {
        EnterLevel(1);
        Play("right", "wait 1");
        // Each step closes a fifth of the gap to 6: 0 + 6 × 0.2 = 1.2, then 1.2 + 4.8 × 0.2 =
        // 2.16.
        Assert.Equal(1.2f, Player.rb.linearVelocityX, 3);
        Play("wait 1");
        Assert.Equal(2.16f, Player.rb.linearVelocityX, 3);
        Play("wait 20");
        // No precision is given, so after 22 steps the velocity must be exactly 6, not merely
        // close to it.
        Assert.Equal(6f, Player.rb.linearVelocityX);
        Assert.Equal(1f, PlayerAnimator.values["X Velocity"]);
        Play("stop", "wait 25");
        Assert.Equal(0f, Player.rb.linearVelocityX);
    }

    [Theory]
    [InlineData(0f, 0.3f)]
    [InlineData(10f, 9.98f)]
    public void AirControlClosesFivePercentBelowSevenAndHalfAPercentAbove(float start, float expected)
    {
        EnterLevel(1);
        MoveTo(0, 5);
        Play("right");
        Player.rb.linearVelocityX = start;
        Play("wait 1");
        Assert.Equal(expected, Player.rb.linearVelocityX, 3);
    }

    [Fact]
    public void JumpPushesUpOnceUntilTheDebounceEnds()
    {
        EnterLevel(1);
        Play("jump", "jump");
        // The upward push of 5 has already lost two fixed steps of gravity, 9.81 × 2 × 0.02 ≈
        // 0.39, and the second jump command added nothing.
        Assert.Equal(5 - 9.81f * 2 * 0.02f, Player.rb.linearVelocityY, 3);
        Assert.Equal(1, Heard("jump"));
        Assert.Equal(1f, PlayerAnimator.values["Jump"]);
        Play("wait 10");
        Assert.Equal(0f, PlayerAnimator.values["Grounded"]);
        Play("wait 50", "jump");
        Assert.Equal(2, Heard("jump"));
    }

    [Fact]
    public void LensCyclesEveryBlockAndTurnsTheWheel()
    {
        EnterLevel(1);
        var block = Host.All<ColorBlockController>().Single().GetComponent<Tilemap>();
        var wheel = Host.All<ColorWheelController>().Single();
        // The second press comes too soon and is ignored; the wheel ends at 300 degrees, Rotate
        // keeping the angle within 0 to 360.
        Play("lens", "lens", "wait 40");
        Assert.Equal(1, Heard("change lens"));
        Assert.Equal(1f, PlayerAnimator.values["Button"]);
        Assert.Equal(300f, wheel.transform.rotation.eulerAngles.z, 2);
        Assert.Equal(new Color(0, 0, 1, 0.06125f), wheel.GetComponent<Image>().color);
        var cycle = new List<ColorBlockController.ColorBlockState>();
        for (int i = 0; i < 6; i++)
        {
            // The block's colour is looked up in BLOCK_COLORS and its index gives the state;
            // starting from the Blue of the first press, six more presses visit every state once.
            cycle.Add((ColorBlockController.ColorBlockState)Array.IndexOf(ColorBlockController.BLOCK_COLORS, block.color));
            CycleLens(1);
        }
        Assert.Equal("Blue Yellow Orange Purple Red Green", string.Join(" ", cycle));
    }

    /// <summary>
    /// Lens presses choose the block colour: 1 Blue, 2 Yellow, 3 Orange, 4 Purple, 5 Red. Each is
    /// tried with a Green slime and with a slime of the block's own colour, which doubles the
    /// effect, for example Yellow speed 15 becoming 30, except on Blue, where the matching slime
    /// keeps the default slow of 0.2 instead of 0.002.
    /// </summary>
    [Theory]
    [InlineData(1, Green, 6, 5, 1, .002f, 0)]
    [InlineData(1, Blue, 6, 5, 1, .2f, 0)]
    [InlineData(2, Green, 15, 5, 1, .2f, 0)]
    [InlineData(2, Yellow, 30, 5, 1, .2f, 0)]
    [InlineData(3, Green, 6, 5, .5f, .2f, 0)]
    [InlineData(3, Orange, 6, 5, .25f, .2f, 0)]
    [InlineData(4, Green, 6, 10, 1, .2f, 0)]
    [InlineData(4, Purple, 6, 20, 1, .2f, 0)]
    [InlineData(5, Green, 6, 5, 1, .2f, 7.5f)]
    [InlineData(5, Red, 6, 5, 1, .2f, 15)]
    public void StandingOnABlockAppliesItsColourAndLeavingRemovesIt(int presses, PlayerController.SlimeColorState slime,
        float speed, float jump, float gravity, float slow, float bounce)
    {
        EnterLevel(1);
        CycleLens(presses);
        PlayerController.instance.SlimeColor = slime;
        // At 7.5, 1.5 the player is set on the level's colour block.
        MoveTo(7.5f, 1.5f);
        // Tracking the highest vertical velocity over five steps catches a bounce in whichever
        // step it happens.
        float highest = 0;
        for (int i = 0; i < 5; i++)
        {
            Play("wait 1");
            highest = Math.Max(highest, Player.rb.linearVelocityY);
        }
        Assert.Equal(new[] { speed, jump, gravity, slow }, Effects());
        Assert.Equal(bounce, highest, 3);
        MoveTo(3);
        Play("wait 2");
        Assert.Equal(new[] { 6f, 5f, 1f, .2f }, Effects());
    }

    [Fact]
    public void AYellowSlimeOnTwoYellowBlocksStaysAtThirty()
    {
        EnterLevel(1);
        var second = new GameObject("ColorBlock");
        // Deactivated first, so its collider, body and map are added and its private rb and map
        // fields injected before SetActive(true) activates it; width 3 centred on 10.5 spans x 9
        // to 12.
        second.SetActive(false);
        second.transform.position = new Vector3(10.5f, 0.5f, 0);
        second.AddComponent<BoxCollider2D>().size = new Vector2(3, 1);
        var body = second.AddComponent<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Static;
        var block = second.AddComponent<ColorBlockController>();
        Host.Set(block, "rb", body);
        Host.Set(block, "map", second.AddComponent<Tilemap>());
        second.SetActive(true);
        CycleLens(2);
        PlayerController.instance.SlimeColor = Yellow;
        MoveTo(7.5f, 1.5f);
        Play("wait 2");
        MoveTo(9, 1.5f);
        Play("wait 2");
        // Standing on two Yellow blocks with a Yellow slime, speed stays at 30 rather than rising
        // again.
        Assert.Equal(30f, PlayerMovementController.MoveSpeed);
    }

    [Fact]
    public void CyclingWhileOnTheBlockSwapsTheEffect()
    {
        EnterLevel(1);
        CycleLens(1);
        MoveTo(7.5f, 1.5f);
        Play("wait 2");
        // One press makes the block Blue, putting the Green slime on ice; the next makes it
        // Yellow, whose speed of 15 replaces the ice at once without leaving the block.
        Assert.True(Player.onIce);
        CycleLens(1);
        Assert.False(Player.onIce);
        Assert.Equal(new[] { 15f, 5f, 1f, .2f }, Effects());
    }

    [Theory]
    [InlineData(5.5f, -1)]
    [InlineData(9.5f, 1)]
    public void OrangeWallJumpPushesAwayFromTheWall(float x, int away)
    {
        EnterLevel(1);
        CycleLens(3);
        MoveTo(x);
        Play("wait 2", "jump");
        // Three presses make the block Orange; away is −1 at x 5.5 and 1 at x 9.5, and the jump
        // must give a horizontal speed of 5 to 10 in that direction.
        Assert.InRange(away * Player.rb.linearVelocityX, 5, 10);
    }

    [Theory]
    [InlineData(11.8f, "leftOut")]
    [InlineData(12.2f, "rightOut")]
    public void PaintBucketPaintsTheSlimeAndPlaysTheExitOnTheOtherSide(float x, string exit)
    {
        EnterLevel(1);
        MoveTo(x);
        // During the bucket sequence the player cannot move; after 50 waits the sprite is hidden,
        // the exit animation's object is named for the side, and the slime is already Red.
        Play("wait 2", "interact");
        Assert.False(Player.canMove);
        Play("wait 50");
        var slime = Player.GetComponent<SpriteRenderer>();
        Assert.False(slime.enabled);
        Assert.Equal(exit, Host.All<Animator>().Single(a => a.gameObject.name.EndsWith("Out")).gameObject.name);
        Assert.Equal(Red, PlayerController.instance.SlimeColor);
        Assert.Equal(new Color(1, 0, 0), slime.color);
        Play("wait 55");
        Assert.True(slime.enabled);
        Assert.True(Player.canMove);
    }

    [Theory]
    [InlineData(11.8f, 1.2f)]
    [InlineData(10f, 0.5f)]
    public void PaintBucketRefusesWhenAirborneOrOutOfRange(float x, float y)
    {
        // At y 1.2 the player is airborne beside the bucket, and at x 10 it is out of range;
        // either way nothing changes.
        EnterLevel(1);
        MoveTo(x, y);
        Play("wait 2", "interact", "wait 60");
        Assert.True(Player.canMove);
        Assert.Equal(Green, PlayerController.instance.SlimeColor);
    }

    [Fact]
    public void CheckpointSavesPositionAndColourAndRaisesItsFlagOnce()
    {
        EnterLevel(1);
        PlayerController.instance.SlimeColor = Blue;
        MoveTo(15);
        Play("wait 2");
        // The checkpoint stores (15, 1) and first shows a raising flag on the background prop map,
        // replaced after 50 waits by a waving one on the prop map.
        var cell = new Vector3Int(15, 1, 0);
        Assert.Equal(new Vector2(15, 1), PlayerController.LastCheckpoint);
        Assert.Equal("raising", TilesController.Instance.bgPropMap.GetTile(cell).name);
        Play("wait 50");
        Assert.Null(TilesController.Instance.bgPropMap.GetTile(cell));
        Assert.Equal("waving", TilesController.Instance.propMap.GetTile(cell).name);
        PlayerController.instance.SlimeColor = Red;
        // Leaving and re-entering as Red must neither overwrite the saved Blue nor replay the
        // checkpoint sound.
        MoveTo(13);
        Play("wait 2");
        MoveTo(15);
        Play("wait 2");
        Assert.Equal(Blue, PlayerController.instance.initState);
        Assert.Equal(1, Heard("checkpoint"));
    }

    [Fact]
    public void BarrierSendsThePlayerBackToTheCheckpointWithTheSavedColour()
    {
        EnterLevel(1);
        PlayerController.instance.SlimeColor = Red;
        MoveTo(18);
        Play("wait 1");
        // Touching the barrier at x 18 returns the player exactly to the start checkpoint within
        // one step and restores the Green saved there.
        Assert.Equal(new Vector2(0, 0.5f), (Vector2)Player.transform.position);
        Assert.Equal(Green, PlayerController.instance.SlimeColor);
    }

    [Theory]
    [InlineData(1, 3, 3, "Level2")]
    [InlineData(2, 2, 3, "MainMenu")]
    public void ExitUnlocksTheNextLevelAndLoadsIt(int level, int unlocked, int expectedUnlocked, string expectedScene)
    {
        PlayerPrefs.SetInt("LevelUnlocked", unlocked);
        EnterLevel(level);
        MoveTo(22);
        Play("wait 200");
        Assert.Equal(expectedUnlocked, PlayerPrefs.GetInt("LevelUnlocked"));
        Assert.Equal(expectedScene, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ThePlayerCarriesIntoTheNextLevelAndItsCopyIsDestroyed()
    {
        EnterLevel(1);
        var player = PlayerController.instance;
        MoveTo(22);
        // The carried player must be the only PlayerController after the load, with Reset and Jump
        // both set on its animator.
        Play("wait 200", "jump");
        Assert.Same(player, Host.All<PlayerController>().Single());
        Assert.Equal(1f, PlayerAnimator.values["Reset"]);
        Assert.Equal(1f, PlayerAnimator.values["Jump"]);
        AssertNear(new Vector2(0, 0.6f), player.transform.position);
    }

    [Fact]
    public void PauseFreezesTimeAndReturningToTheMenuUnfreezesIt()
    {
        EnterLevel(1);
        bool Showing() => Host.All<Button>().Any(b => b.gameObject.name == "resume");
        // A second PlayerInputController with the same controls is added, set up inactive; each
        // pause command must still toggle the menu once.
        var copy = new GameObject("Input");
        copy.SetActive(false);
        Host.Set(copy.AddComponent<PlayerInputController>(), "inputMap", Scenes.Controls);
        copy.SetActive(true);
        Play("wait 1", "pause");
        Assert.True(Showing());
        Assert.Equal(0, Time.timeScale);
        Play("pause");
        Assert.False(Showing());
        Assert.Equal(1, Time.timeScale);
        Play("pause", "click resume");
        Assert.False(Showing());
        Assert.Equal(1, Time.timeScale);
        Play("pause", "click menu");
        // Choosing the menu restores time scale 1 before the scene change, and the main menu has
        // no player left.
        Assert.Equal(1, Time.timeScale);
        Play("wait 200");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Host.All<PlayerController>());
        // Six UI clicks: one for each of the four pause commands and the two button clicks.
        Assert.Equal(6, Heard("UI click"));
    }

    [Fact]
    public void CameraMovesATenthOfTheWayWithinItsBounds()
    {
        EnterLevel(1);
        var camera = Host.All<CameraContrller>().Single().transform;
        // From (0, 0), a tenth of the way to the player at (29, 10) would be (2.9, 1), but the
        // camera stops at (2, 0.5), its bounds here, while z stays −10.
        camera.position = new Vector3(0, 0, -10);
        MoveTo(29, 10);
        Play("wait 1");
        AssertNear(new Vector2(2, 0.5f), camera.position);
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void SignShowsItsTextWhileThePlayerIsInside()
    {
        EnterLevel(1);
        MoveTo(3);
        Play("wait 1");
        // Standing in the sign's area at x 3 gives the only TMP_Text; leaving removes it from
        // Host.All altogether.
        Assert.Equal("Q turns the lens", Host.All<TMP_Text>().Single().text);
        MoveTo(0);
        Play("wait 1");
        Assert.Empty(Host.All<TMP_Text>());
    }

    [Fact]
    public void SlimeColourTintsTheSpriteOnAChangeAndTurnsGreenOnASceneChange()
    {
        EnterLevel(1);
        int changes = 0;
        Action count = () => changes++;
        PlayerController.OnSlimeColorChangedEvent += count;
        PlayerController.instance.SlimeColor = Purple;
        // Setting the same colour twice raises the event only once.
        PlayerController.instance.SlimeColor = Purple;
        PlayerController.OnSlimeColorChangedEvent -= count;
        Assert.Equal(1, changes);
        Assert.Equal(new Color(.5f, 0, .5f), Player.GetComponent<SpriteRenderer>().color);
        // LoadScene alone, with no wait, already resets the slime to Green and retints the sprite.
        LevelManager.LoadScene(2);
        Assert.Equal(Green, PlayerController.instance.SlimeColor);
        Assert.Equal(new Color(0, 1, 0), Player.GetComponent<SpriteRenderer>().color);
    }
}
