/*
 * Drives the player's horizontal motion and jumps on a Rigidbody2D. Each physics step it checks
 * for ground, then eases horizontal velocity toward the input-scaled speed: quickly on the ground,
 * slowly in the air, with extra impulses on ice. Jump input applies an upward impulse when
 * grounded or touching orange, and in the orange case a sideways push off an adjacent wall. A
 * 0.3-second debounce then blocks further jumps.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[DisallowMultipleComponent]
public class PlayerMovementController : MonoBehaviour
{
    /// <summary>
    /// Without an instance these fall back to 0 and the base speed.
    /// </summary>
    public static float CurrentSpeed => instance != null ? instance.rb.linearVelocityX : 0;
    public static float MaxSpeed => instance != null ? MoveSpeed : BASE_MOVE_SPEED;

    public static PlayerMovementController instance;
    public static System.Action OnJump;

    public Rigidbody2D rb;

    public const float BASE_MOVE_SPEED = 6f;
    public const float BASE_JUMP_HEIGHT = 5f;
    public const float BASE_SLOW_COEFF = 0.2f;

    public static float SlowCoeff = BASE_SLOW_COEFF;
    public static float MoveSpeed; // current move speed, may be different depending on slime state
    public static float JumpHeight; // current jump height, may be different depending on slime state
    public bool onIce; // togggles ice movement
    public bool TouchingOrange;
    public bool canMove = true;
    public bool grounded = true;
    private bool canJump = true;
    private float targetMoveSpeed = 0;
    private float iceAccelerationFactor = 0.075f;


    public LayerMask groundLayer;


    void Start()
    {
        // Destroys duplicate player instances if present
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }
        // Start resets the static move speed and jump height to their base values.
        MoveSpeed = BASE_MOVE_SPEED;
        JumpHeight = BASE_JUMP_HEIGHT;

        if (rb == null)
            rb = GetComponent<Rigidbody2D>();


        PlayerInputController.OnJump += Jump;

    }


    void FixedUpdate()
    {

        // Ground counts as touched when a 1-unit downward ray hits groundLayer, or when vertical
        // velocity is exactly zero.
        grounded = Physics2D.Raycast(transform.position, -transform.up, 1, groundLayer) || rb.linearVelocityY == 0;
        PlayerAnimationController.Instance.SetGrounded(grounded);
        if (canMove)
        {

            // Ice adds an impulse in the input direction only while horizontal velocity is nonzero
            // and below 20.
            if (onIce
                && rb.linearVelocityX != 0
                && rb.linearVelocityX < 20)
            {
                rb.AddForce(new Vector2(PlayerInputController.moveInput.x * MoveSpeed * iceAccelerationFactor, 0), ForceMode2D.Impulse);
            }

            targetMoveSpeed = PlayerInputController.moveInput.x * MoveSpeed;
        }
        else
        {
            targetMoveSpeed = 0;
        }

        if (grounded)
        {

            // Closes SlowCoeff of the gap each step. From 0 toward 6 with 0.2 it reaches 1.2, then
            // 2.16, and snaps to the target once within 0.05.
            rb.linearVelocityX = Mathf.Lerp(rb.linearVelocityX, targetMoveSpeed, SlowCoeff);
            if (Mathf.Abs(rb.linearVelocityX - targetMoveSpeed) < 0.05f)
            {
                rb.linearVelocityX = targetMoveSpeed;
            }
        }
        else
        {
            // Below 7 the airborne speed eases at 0.05 per step, and faster speeds at 0.005, so
            // high airborne momentum decays slowly.
            if(System.MathF.Abs(rb.linearVelocityX) < 7f)
            {
                rb.linearVelocityX = Mathf.Lerp(rb.linearVelocityX, targetMoveSpeed, 0.05f);
            }
            else
            {
                rb.linearVelocityX = Mathf.Lerp(rb.linearVelocityX, targetMoveSpeed, 0.005f);
            }
        }
        
        
        
    }


    void OnDestroy()
    {
        PlayerInputController.OnJump -= Jump;
        // The static event outlives this instance, so the live instance drops all its subscribers
        // here; a destroyed duplicate leaves them.
        if (instance == this)
            OnJump = null;
    }



    void Jump()
    {
        if (grounded ||  TouchingOrange)
        {

            if (canJump)
            {
                
                // Cleared before the impulse and restored by JumpDebounce after 0.3 seconds, so
                // presses in that window are ignored.
                canJump = false;
                OnJump?.Invoke();

                rb.AddForce(Vector2.up * JumpHeight, ForceMode2D.Impulse);

                if (TouchingOrange)
                {
                    // A wall within 1 unit on the right pushes the player left at twice
                    // JumpHeight, otherwise a wall on the left pushes right. With no wall only the
                    // upward impulse applies.
                    if (Physics2D.Raycast(transform.position, transform.right, 1, groundLayer))
                    {
                        rb.AddForce(Vector2.left * JumpHeight * 2, ForceMode2D.Impulse);
                    }
                    else if (Physics2D.Raycast(transform.position, -transform.right, 1, groundLayer))
                    {
                        rb.AddForce(Vector2.right * JumpHeight * 2, ForceMode2D.Impulse);
                    }
                }

                AudioController.PlayJump();
                StartCoroutine(JumpDebounce());
            }


        }
    }

    IEnumerator JumpDebounce()
    {

        yield return new WaitForSeconds(0.3f);

        canJump = true;
    }


    public void ApplyForce(Vector2 force)
    {
        rb.AddForce(force, ForceMode2D.Impulse);
    }
}
