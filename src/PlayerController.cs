/*
 * Keeps one persistent player object that tracks the slime's color, tints its sprite to match, and
 * starts paint-bucket interactions. The first instance becomes the static instance and survives
 * scene loads, and later copies destroy themselves. A scene-change callback resets the color to
 * Green. The interact input enters the bucket stored in interactionTarget.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerController : MonoBehaviour
{
    private static readonly Color RED_COLOR    = new Color(1, 0, 0);
    private static readonly Color GREEN_COLOR  = new Color(0, 1, 0);
    private static readonly Color BLUE_COLOR   = new Color(0, 0, 1);
    private static readonly Color YELLOW_COLOR = new Color(1, 1, 0);
    private static readonly Color ORANGE_COLOR = new Color(0.9f, 0.45f, 0);
    private static readonly Color PURPLE_COLOR = new Color(0.5f, 0, 0.5f);
    /// <summary>
    /// Indexed by the enum's integer value, so its order must match SlimeColorState, and its length
    /// sets how many colors CycleColor wraps through.
    /// </summary>
    private static readonly Color[] SLIME_COLORS = new Color[] { RED_COLOR, GREEN_COLOR, BLUE_COLOR, YELLOW_COLOR, ORANGE_COLOR, PURPLE_COLOR };

    public enum SlimeColorState
    {
        Red,
        Green,
        Blue,
        Yellow,
        Orange,
        Purple
    };

    private System.Action onLevelChange;

    public SlimeColorState initState = SlimeColorState.Green;

    public static PlayerController instance;

    public static Vector2 LastCheckpoint { get; set; }

    public static System.Action OnSlimeColorChangedEvent;

    [SerializeField]
    private SpriteRenderer slimeSpriteRenderer;

    private SlimeColorState _slimeColor = SlimeColorState.Green;
    public SlimeColorState SlimeColor {
        get => _slimeColor;
        set {
            if (_slimeColor != value)
            {
                // The event fires before the field changes, so listeners reading SlimeColor still
                // see the old color.
                OnSlimeColorChangedEvent?.Invoke();
                _slimeColor = value;
                OnSlimeColorChanged(_slimeColor, value);
            }
            
        }
    }
    private void Awake() {
        if(instance != null && instance != this)
        {
            Destroy(gameObject);
            return;

        }
        // Kept in a field so OnDestroy can unsubscribe the same delegate instance.
        onLevelChange = () => { SlimeColor = SlimeColorState.Green; initState = SlimeColorState.Green; };
        instance = this;
        DontDestroyOnLoad(gameObject);
        LevelManager.OnSceneChangeStarted += onLevelChange;
    }
    private void OnDestroy() {
        if (instance == this)
        {
            instance = null;
            LevelManager.OnSceneChangeStarted -= onLevelChange;
        }
    }
    private void OnEnable() {
        PlayerInputController.OnInteract += InteractWithBucket;
    }
    private void OnDisable() {
        PlayerInputController.OnInteract -= InteractWithBucket;
    }
    private void Start() {
        // The setter only tints on a change, so Start applies the starting color once.
        OnSlimeColorChanged(_slimeColor, _slimeColor);
        LastCheckpoint = transform.position;
    }

    void OnSlimeColorChanged(SlimeColorState oldColor, SlimeColorState newColor)
    {

        if (!Application.isPlaying)
            return;

        slimeSpriteRenderer.color = SLIME_COLORS[(int)newColor];
    }

    void CycleColor()
    {


        if (!Application.isPlaying)
            return;


        // Adds one and wraps with modulo: from Purple (5), 6 % 6 gives Red (0).
        SlimeColor = (SlimeColorState)(((int)SlimeColor + 1) % SLIME_COLORS.Length);
    }

    public static PaintBucketController interactionTarget = null;

    private void InteractWithBucket()
    {       
        // Only acts when a bucket has been stored and the player is grounded.
        if (interactionTarget != null && PlayerMovementController.instance.grounded)
        {
            PlayerMovementController.instance.canMove = false;
            // True when the player stands right of the bucket. Clearing the target afterwards
            // makes a second press do nothing until a bucket sets it again.
            interactionTarget.Interact(transform.position.x - interactionTarget.transform.position.x > 0);
            PlayerAnimationController.Instance.EnterBucket(transform.position.x - interactionTarget.transform.position.x > 0);
            interactionTarget = null;
        }
    }

}
