/*
 * Reads the Input System actions and republishes them as static events, OnJump, OnInteract,
 * OnButtonPress and OnPause, along with a moveInput vector polled each frame. Only the first
 * instance binds the actions. All inputs are dropped while ReadInput is false, and jump, interact
 * and button also require the player to be able to move. Button presses further need
 * CanChangeColor, which the color wheel clears briefly after each press. Destroying the instance
 * clears every static event, so subscribers in other classes lose their handlers.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[DisallowMultipleComponent]
public class PlayerInputController : MonoBehaviour
{
    [SerializeField]
    private InputActionAsset inputMap;
    private InputAction moveAction;
    private InputAction jumpAction;
    private InputAction interactAction;
    private InputAction buttonAction;
    private InputAction pauseAction;

    public static System.Action OnJump = null;
    public static System.Action OnInteract = null;
    public static System.Action OnButtonPress = null;
    public static System.Action OnPause = null;

    public static Vector2 moveInput = Vector2.zero;

    /// <summary>
    /// The single bound instance; any later copy destroys itself.
    /// </summary>
    protected static PlayerInputController instance;

    public static bool CanChangeColor = true;
    public static bool ReadInput = true;

    /// <summary>
    /// Handlers are kept in fields so that OnDestroy can remove the same delegates it added.
    /// </summary>
    private System.Action<InputAction.CallbackContext> onJump;
    private System.Action<InputAction.CallbackContext> onInteract;
    private System.Action<InputAction.CallbackContext> onButton;
    private System.Action<InputAction.CallbackContext> onPause;

    private void Start()
    {
        // A duplicate is destroyed and returns before binding its actions below, since its
        // OnDestroy unbinds nothing as it is not the instance.
        if (instance != null)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;
        }

        moveAction = inputMap.FindAction("Move");

        jumpAction = inputMap.FindAction("Jump");

        interactAction = inputMap.FindAction("Interact");

        buttonAction = inputMap.FindAction("Button");

        pauseAction = inputMap.FindAction("Pause");

        if (instance != this)
            return;

        onJump = (ctx) =>
        {
            if (ReadInput && PlayerMovementController.instance.canMove)
            {
                OnJump?.Invoke();
            }
        };

        onInteract = (ctx) =>
        {
            if (ReadInput && PlayerMovementController.instance.canMove)
            {
                OnInteract?.Invoke();
            }
        };

        // ButtonPress checks ReadInput again, together with CanChangeColor.
        onButton = (ctx) => {
            if (ReadInput && PlayerMovementController.instance.canMove)
            {
                ButtonPress();
            }
        };

        onPause = (ctx) =>
        {
            if (ReadInput)
                Pause();
        };

        jumpAction.performed += onJump;
        interactAction.performed += onInteract;
        buttonAction.performed += onButton;
        pauseAction.performed += onPause;
    }

    private void Pause()
    {
        if (ReadInput)
        {
            Debug.Log("Pause Pressed");
            OnPause?.Invoke();
        }
    }

    private void ButtonPress()
    {
        if (CanChangeColor && ReadInput)
        {
            OnButtonPress?.Invoke();
            AudioController.PlayChangeLens();
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            // Clearing the events drops handlers from other classes, such as blocks and the pause
            // menu; their own later unsubscribe calls then remove nothing.
            OnButtonPress = null;
            OnInteract = null;
            OnJump = null;
            OnPause = null;

            jumpAction.performed -= onJump;
            interactAction.performed -= onInteract;
            buttonAction.performed -= onButton;
            pauseAction.performed -= onPause;
        }
    }

    private void Update()
    {
        if (ReadInput)
            moveInput = moveAction.ReadValue<Vector2>();
        else
            moveInput = Vector2.zero;
    }
}
