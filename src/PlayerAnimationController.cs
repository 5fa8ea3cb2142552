/*
 * A singleton that drives the player's Animator: it updates horizontal speed each frame and sets
 * triggers for jump, bucket entry, button press and reset, plus the grounded flag. Only the first
 * instance survives, and only that instance subscribes to the jump and scene-change events and
 * unsubscribes when destroyed.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerAnimationController : MonoBehaviour
{
    public static PlayerAnimationController Instance;

    [SerializeField]
    private Animator anim;


    private void Awake()
    {
      // A later copy destroys its own object; its Start and OnDestroy skip the event wiring
      // because it is not Instance.
      if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
      Instance = this;
    }

    private void Start()
    {
        if (Instance == this)
        {
            PlayerMovementController.OnJump += SetJump;
            LevelManager.OnSceneChangeStarted += ResetAnim;
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
            PlayerMovementController.OnJump -= SetJump;
            LevelManager.OnSceneChangeStarted -= ResetAnim;
        }
    }

    private void Update()
    {
        if (PlayerMovementController.instance.canMove)
            anim.SetFloat("X Velocity", PlayerMovementController.CurrentSpeed / PlayerMovementController.MaxSpeed);
    }

    private void SetJump()
    {
        if (PlayerMovementController.instance.canMove)
            anim.SetTrigger("Jump");
    }

    public void SetGrounded(bool val)
    {
        anim.SetBool("Grounded", val);
    }

    public void EnterBucket(bool left)
    {
        anim.SetBool("LeftBucket", left);
        anim.SetTrigger("EnterBucket");
    }

    public void ResetAnim()
    {
        anim.SetTrigger("Reset");
    }

    public void PlayButton()
    {
        if (PlayerMovementController.instance.canMove)
            anim.SetTrigger("Button");
    }
}
