/*
 * Runs a colored tilemap whose color advances on each button press and which applies a movement
 * effect to the player while they touch it. Contact enter and exit call ApplyEffect and
 * RemoveEffect for the current state. A color change removes the old state's effect and applies
 * the new one. Effects work through shared static speed, jump height and slow values on
 * PlayerMovementController, and a slime of the same color gets a stronger version. Green has no
 * effect.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

[RequireComponent(typeof(Tilemap), typeof(Rigidbody2D))]
public class ColorBlockController : MonoBehaviour
{
    [SerializeField]
    private Rigidbody2D rb;
    [SerializeField]
    private Tilemap map;

    private static readonly Color RED_COLOR = new Color(1f, 0, 0);
    private static readonly Color GREEN_COLOR = Color.white;
    private static readonly Color BLUE_COLOR = new Color(0, 0, 1);
    private static readonly Color YELLOW_COLOR = new Color(1, 1, 0);
    private static readonly Color ORANGE_COLOR = new Color(1, .5f, 0);
    private static readonly Color PURPLE_COLOR = new Color(.5f, 0, .5f);
    /// <summary>
    /// Indexed by ColorBlockState, so its order must match the enum, Red at 0 through Purple at 5.
    /// Green is shown as white.
    /// </summary>
    public static readonly Color[] BLOCK_COLORS = new[] {
        RED_COLOR,
        GREEN_COLOR,
        BLUE_COLOR,
        YELLOW_COLOR,
        ORANGE_COLOR,
        PURPLE_COLOR
    };

    [SerializeField]
    private Vector2 RED_JUMP_FORCE = Vector2.up * 7.5f;
    [SerializeField]
    private float BLUE_LERP_COEFF = .002f;
    [SerializeField]
    private float PURPLE_JUMP_BOOST = 2;
    [SerializeField]
    private float YELLOW_SPEED_MULTIPLIER = 2.5f;

    private Color currentColor = Color.white;

    public enum ColorBlockState
    {
        Red,
        Green,
        Blue,
        Yellow,
        Orange,
        Purple,
    }

    private ColorBlockState blockColor = ColorBlockState.Green;

    private void Awake()
    {
        // Each block subscribes, so one press cycles every block in the scene together; OnDestroy
        // removes the handler.
        PlayerInputController.OnButtonPress += CycleColor;

        map.color = BLOCK_COLORS[(int)blockColor];
    }

    /// <summary>
    /// Guards every Apply and Remove method, so a color change while the player is not touching
    /// only recolors the tilemap.
    /// </summary>
    private bool contactingPlayer = false;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            contactingPlayer = true;
            ApplyEffect(blockColor);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            // Runs before the flag is cleared, because every Remove method returns early when
            // contactingPlayer is false.
            RemoveEffect(blockColor);
            contactingPlayer = false;
        }
    }

    private void CycleColor()
    {
        var last = blockColor;
        currentColor = BLOCK_COLORS[(int)blockColor];
        PlayerAnimationController.Instance.PlayButton();
        // Wraps after Purple back to Red.
        blockColor = (ColorBlockState)(((int)blockColor + 1) % BLOCK_COLORS.Length);
        map.color = BLOCK_COLORS[(int)blockColor];
        // With last = Blue and the new state Yellow, this undoes the ice slowdown and then raises
        // move speed, but only while the player is touching.
        RefreshEffect(last);
    }

    private void RefreshEffect(ColorBlockState last)
    {
        RemoveEffect(last);
        ApplyEffect(blockColor);
    }

    private void ApplyEffect(ColorBlockState bc)
    {
        switch (bc)
        {
            case ColorBlockState.Red:
                ApplyRed();
                break;
            case ColorBlockState.Blue:
                ApplyBlue();
                break;
            case ColorBlockState.Yellow:
                ApplyYellow();
                break;
            case ColorBlockState.Orange:
                ApplyOrange();
                break;
            case ColorBlockState.Purple:
                ApplyPurple();
                break;
        }
    }

    private void ApplyRed()
    {
        if (!contactingPlayer)
            return;

        AudioController.PlayBounce();

        // A red slime gets double force, for example 15 up instead of 7.5 with the default
        // setting.
        if (PlayerController.instance.SlimeColor != PlayerController.SlimeColorState.Red)
            PlayerMovementController.instance.ApplyForce(RED_JUMP_FORCE);
        else
            PlayerMovementController.instance.ApplyForce(RED_JUMP_FORCE * 2);
    }

    private void ApplyBlue()
    {
        // A blue slime is not affected by ice.
        if (!contactingPlayer || 
            PlayerController.instance.SlimeColor == PlayerController.SlimeColorState.Blue)
        {
            return;
        }

        // With the default setting this sets the shared slow coefficient to 0.002. RemoveBlue
        // restores BASE_SLOW_COEFF only if the coefficient still holds this value.
        PlayerMovementController.SlowCoeff = BLUE_LERP_COEFF;

        PlayerMovementController.instance.onIce = true;
    }

    private void ApplyYellow()
    {
        if (!contactingPlayer)
            return;

        // Skips the multiply once speed is already at 6 × 2.5 = 15, or 30 for a yellow slime, so
        // repeated contacts do not stack; the check assumes a base speed of 6.
        if (PlayerMovementController.MoveSpeed != PlayerMovementController.BASE_MOVE_SPEED * YELLOW_SPEED_MULTIPLIER && PlayerMovementController.MoveSpeed != PlayerMovementController.BASE_MOVE_SPEED * YELLOW_SPEED_MULTIPLIER * 2)
            PlayerMovementController.MoveSpeed *= YELLOW_SPEED_MULTIPLIER;

        // A yellow slime doubles again, 15 to 30, once.
        if (PlayerController.instance.SlimeColor == PlayerController.SlimeColorState.Yellow && PlayerMovementController.MoveSpeed == PlayerMovementController.BASE_MOVE_SPEED * YELLOW_SPEED_MULTIPLIER)
            PlayerMovementController.MoveSpeed *= 2;
    }

    private void ApplyPurple()
    {
        if (!contactingPlayer)
        {
            return;
        }

        // With the default boost of 2 and a base height h, a non-purple slime gets 2h and a purple
        // slime 4h. The inequality check keeps repeated contacts from multiplying again.
        if (PlayerController.instance.SlimeColor != PlayerController.SlimeColorState.Purple)
        {
            if (PlayerMovementController.JumpHeight != PlayerMovementController.BASE_JUMP_HEIGHT * PURPLE_JUMP_BOOST)
                PlayerMovementController.JumpHeight *= PURPLE_JUMP_BOOST;
        }
        else
        {
            if (PlayerMovementController.JumpHeight != PlayerMovementController.BASE_JUMP_HEIGHT * PURPLE_JUMP_BOOST * 2)
                    PlayerMovementController.JumpHeight *= PURPLE_JUMP_BOOST * 2;
        }
    }

    private void ApplyOrange()
    {
        if (!contactingPlayer)
            return;

        // Lowers gravity so the player floats: half for most slimes, a quarter for an orange one.
        // TouchingOrange is set on the movement controller alongside this.
        if (PlayerController.instance.SlimeColor != PlayerController.SlimeColorState.Orange)
            PlayerMovementController.instance.rb.gravityScale = 0.5f;
        else
            PlayerMovementController.instance.rb.gravityScale = 0.25f;

        PlayerMovementController.instance.TouchingOrange = true;
    }

    /// <summary>
    /// Red has no case because its effect is a single ApplyForce call with nothing to undo; Green
    /// has no case in either switch.
    /// </summary>
    private void RemoveEffect(ColorBlockState bc)
    {
        switch (bc)
        {
            case ColorBlockState.Blue:
                RemoveBlue();
                break;
            case ColorBlockState.Yellow:
                RemoveYellow();
                break;
            case ColorBlockState.Orange:
                RemoveOrange();
                break;
            case ColorBlockState.Purple:
                RemovePurple();
                break;
        }
    }

    private void RemoveBlue()
    {
        if (!contactingPlayer)
            return;

        // Resets only while the coefficient still holds the blue value, so a different value set
        // elsewhere, such as the paint bucket's 1, is left alone.
        if (PlayerMovementController.SlowCoeff == BLUE_LERP_COEFF)
            PlayerMovementController.SlowCoeff = PlayerMovementController.BASE_SLOW_COEFF;
        PlayerMovementController.instance.onIce = false;
    }

    private void RemoveYellow()
    {
        if (!contactingPlayer)
            return;

        // Goes straight back to the base speed, which drops both the yellow boost and the
        // yellow-slime doubling.
        PlayerMovementController.MoveSpeed = PlayerMovementController.BASE_MOVE_SPEED;
    }

    private void RemovePurple()
    {
        if (!contactingPlayer)
            return;
        PlayerMovementController.JumpHeight = PlayerMovementController.BASE_JUMP_HEIGHT;

    }

    private void RemoveOrange()
    {
        if (!contactingPlayer)
            return;

        // A gravity scale of 1 is the unmodified value.
        PlayerMovementController.instance.rb.gravityScale = 1;
        PlayerMovementController.instance.TouchingOrange = false;
    }

    private void OnDestroy()
    {
        PlayerInputController.OnButtonPress -= CycleColor;
    }
}
