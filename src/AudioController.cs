/*
 * Plays the game's sound effects through static calls, so callers need no reference. The first
 * AudioController to wake registers itself and survives scene loads, and any later copy destroys
 * its own object. Each Play method sends the matching clip to PlayOneShot on the kept instance's
 * source. Calling one before any instance has woken throws a NullReferenceException, because
 * instance is still null.
 */
using UnityEngine;

[DisallowMultipleComponent, RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    private static AudioController instance;

    [SerializeField]
    private AudioSource source;
    [SerializeField]
    private AudioClip jumpClip;
    [SerializeField]
    private AudioClip bounceClip;
    [SerializeField]
    private AudioClip checkpointClip;
    [SerializeField]
    private AudioClip changeLensClip;
    [SerializeField]
    private AudioClip paintBucketClip;
    [SerializeField]
    private AudioClip uiClickClip;

    private void Awake()
    {
        // Kept across scenes; the copy built again with the main menu destroys itself.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static void PlayJump() => instance.source.PlayOneShot(instance.jumpClip);
    public static void PlayBounce() => instance.source.PlayOneShot(instance.bounceClip);
    public static void PlayCheckpoint() => instance.source.PlayOneShot(instance.checkpointClip);
    public static void PlayChangeLens() => instance.source.PlayOneShot(instance.changeLensClip);
    public static void PlayPaintBucket() => instance.source.PlayOneShot(instance.paintBucketClip);
    public static void PlayUIClick() => instance.source.PlayOneShot(instance.uiClickClip);
}
