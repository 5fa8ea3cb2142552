/*
 * A paint bucket the player can interact with to take on its color. Trigger entry and exit
 * register it as PlayerController.interactionTarget. Interact then runs a two-second sequence that
 * freezes movement, shows a splash, hides the player, plays an exit animation, sets the slime
 * color from currentColor and restores everything. Start tints all of the bucket's sprites with
 * its color.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

[RequireComponent(typeof(BoxCollider2D)), DisallowMultipleComponent]
public class PaintBucketController : MonoBehaviour
{
    private static readonly Color RED_COLOR = new Color(1, 0, 0);
    private static readonly Color GREEN_COLOR = Color.green;
    private static readonly Color BLUE_COLOR = new Color(0, 0, 1);
    private static readonly Color YELLOW_COLOR = new Color(1, 1, 0);
    private static readonly Color ORANGE_COLOR = new Color(1, .5f, 0);
    private static readonly Color PURPLE_COLOR = new Color(.5f, 0, .5f);
    private static readonly Color[] PAINT_COLORS = new[] {
        RED_COLOR,
        GREEN_COLOR,
        BLUE_COLOR,
        YELLOW_COLOR,
        ORANGE_COLOR,
        PURPLE_COLOR
    };

    /// <summary>
    /// Invoked after the second wait, before the exit sprites are hidden.
    /// </summary>
    public System.Action AnimDone = null;

    [SerializeField]
    private GameObject leftOut;
    [SerializeField]
    private GameObject rightOut;
    [SerializeField]
    private GameObject splash;
    [SerializeField]
    private SpriteRenderer paintRenderer;

    public enum PaintColor
    {
        Red,
        Green,
        Blue,
        Yellow,
        Orange,
        Purple
    }

    public PaintColor currentColor = PaintColor.Red;

    private void Start()
    {
        paintRenderer.color = PAINT_COLORS[(int)currentColor];
        leftOut.GetComponent<SpriteRenderer>().color = PAINT_COLORS[(int)currentColor];
        rightOut.GetComponent<SpriteRenderer>().color = PAINT_COLORS[(int)currentColor];
        splash.GetComponent<SpriteRenderer>().color = PAINT_COLORS[(int)currentColor];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
            PlayerController.interactionTarget = this;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Clears the target only if this bucket still holds it, so leaving one bucket after
        // entering an overlapping one keeps the newer target.
        if (collision.CompareTag("Player") && PlayerController.interactionTarget == this)
            PlayerController.interactionTarget = null;
    }

    private void DebugInteract()
    {
        Interact(true);
    }

    public void Interact(bool left)
    {
        StartCoroutine(WaitForAnim(left));
    }

    private IEnumerator WaitForAnim(bool left)
    {
        PlayerMovementController.instance.canMove = false;
        // Stays at 1 for the whole animation and is restored to BASE_SLOW_COEFF at the end.
        PlayerMovementController.SlowCoeff = 1;
        splash.SetActive(true);

        yield return new WaitForSeconds(1);
        PlayerController.instance.GetComponent<SpriteRenderer>().enabled = false;


        // When left is false the leftOut object plays with the animator's Left flag set to true;
        // when left is true the rightOut object plays with Left set to false.
        if (!left)
        {
            leftOut.SetActive(true);
            leftOut.GetComponent<Animator>().SetBool("Left", true);
            leftOut.GetComponent<Animator>().SetTrigger("Play");
        }
        else
        {
            rightOut.SetActive(true);
            rightOut.GetComponent<Animator>().SetBool("Left", false);
            rightOut.GetComponent<Animator>().SetTrigger("Play");
        }
        splash.SetActive(false);
        
        // The cast converts by numeric value, so PaintColor and SlimeColorState need the same
        // member order.
        PlayerController.instance.SlimeColor = (PlayerController.SlimeColorState)currentColor;


        yield return new WaitForSeconds(1);
        AnimDone?.Invoke();
        leftOut.SetActive(false);
        rightOut.SetActive(false);

        PlayerAnimationController.Instance.ResetAnim();

        PlayerController.instance.GetComponent<SpriteRenderer>().enabled = true;
        PlayerMovementController.instance.canMove = true;
        PlayerMovementController.SlowCoeff = PlayerMovementController.BASE_SLOW_COEFF;
    }

    public void PlaySFX()
    {
        AudioController.PlayPaintBucket();
    }
}
