/*
 * Rotates a UI color wheel and eases a screen tint on each button press, cycling through six
 * translucent colors, and resets both when a scene loads. Each press also blocks further color
 * changes for half a second through PlayerInputController.CanChangeColor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Tilemaps;

public class ColorWheelController : MonoBehaviour
{
    [SerializeField]
    private Image tintOverlay;

    private static readonly Color green = new Color(0, 1, 0, 0.06125f);
    private static readonly Color blue = new Color(0, 0, 1, 0.06125f);
    private static readonly Color red = new Color(0.5f, 0, 0, 0.06125f);
    private static readonly Color yellow = new Color(1, 1, 0, 0.06125f);
    private static readonly Color orange = new Color(1, 0.5f, 0, 0.125f);
    private static readonly Color purple = new Color(0.5f, 0, 0.5f, 0.06125f);
    /// <summary>
    /// Starts at green and then follows the blocks' cycle from their default Green state: blue,
    /// yellow, orange, purple, red.
    /// </summary>
    private Color[] colors = new [] { green, blue, yellow, orange, purple, red };

    private Quaternion initRot;
    private System.Action resetView;

    private int rot = 0;

    private void OnEnable()
    {
        // Captured so that resetView can restore the starting angle.
        initRot = transform.rotation;
        // Stored in a field so that OnDisable can unsubscribe the same delegate instance.
        resetView = () => {
            tintOverlay.color = green;
            transform.rotation = initRot;
            rot = 0;
        };

        LevelManager.OnSceneLoaded += resetView;
        PlayerInputController.OnButtonPress += Rotate;
        tintOverlay.color = colors[rot];
    }

    private void OnDisable()
    {
        LevelManager.OnSceneLoaded -= resetView;
        PlayerInputController.OnButtonPress -= Rotate;
    }

    private void Rotate()
    {
        StartCoroutine(RotateWheel());
        StartCoroutine(UnlockWheel());
    }

    private IEnumerator RotateWheel()
    {
        rot = (rot + 1) % colors.Length;
        // Forty frames of -1.5 degrees turn the wheel 60 degrees, one sixth of a turn per color.
        // The tint moves 10% toward its target each frame and is snapped to the target at the end.
        for (int i = 0; i < 40; i++)
        {
            transform.Rotate(0, 0, -1.5f);
            tintOverlay.color = Color.Lerp(tintOverlay.color, colors[rot], 0.1f);
            yield return null;
        }
        tintOverlay.color = colors[rot];
    }

    private IEnumerator UnlockWheel()
    {
        // ButtonPress ignores presses while this is false.
        PlayerInputController.CanChangeColor = false;
        yield return new WaitForSeconds(0.5f);
        PlayerInputController.CanChangeColor = true;
    }
}
