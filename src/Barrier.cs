/*
 * Sends the player back to the last checkpoint on trigger entry and restores the slime color saved
 * when that checkpoint was reached.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            PlayerController.instance.transform.position = PlayerController.LastCheckpoint;
            PlayerController.instance.SlimeColor = PlayerController.instance.initState;
        }
    }
}
