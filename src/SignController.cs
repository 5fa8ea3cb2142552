/*
 * Shows the assigned canvas while an object tagged Player is inside this trigger, and hides it
 * when that object leaves.
 */
using UnityEngine;

public class SignController : MonoBehaviour
{
    [SerializeField]
    Canvas text;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            text.gameObject.SetActive(true);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            text.gameObject.SetActive(false);
        }
    }

}
