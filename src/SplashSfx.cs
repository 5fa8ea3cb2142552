/*
 * Public method that plays the paint-bucket sound through AudioController.
 */
using UnityEngine;

public class SplashSfx : MonoBehaviour
{

    public void PlaySplashSound()
    {
        AudioController.PlayPaintBucket();
    }
}
