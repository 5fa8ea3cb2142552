/*
 * On the player's first entry, this records the checkpoint's position as the respawn point and the
 * slime's current color as the color restored on respawn. It then plays a sound and animates a
 * flag tile: a raising tile on the background prop map for one second, then a waving tile on the
 * prop map in its place. The tile cell is computed once in Start, so it must be set before any
 * trigger entry.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Tilemaps;

[DisallowMultipleComponent, RequireComponent(typeof(Collider2D))]
public class CheckpointController : MonoBehaviour
{
    [SerializeField]
    private AnimatedTile raisingTile;
    [SerializeField]
    private AnimatedTile wavingTile;

    /// <summary>
    /// Set on the first player entry, so later entries change neither the checkpoint nor the saved
    /// color.
    /// </summary>
    private bool collected = false;
    private Vector3Int tileMapPos = Vector3Int.zero;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!collected && other.CompareTag("Player"))
        {
            // set the checkpoint of the script
            PlayerController.LastCheckpoint = transform.position;
            // set the player's initial state
            collected = true;
            PlayerController.instance.initState = PlayerController.instance.SlimeColor;

            // animate the flags, play the sound
            TilesController.SetTileAtPosition(ref TilesController.Instance.bgPropMap, tileMapPos, raisingTile);
            AudioController.PlayCheckpoint();
            StartCoroutine(WaitForRaise());
        }
    }

    private void Start()
    {
        // The cell comes from propMap but is also used for bgPropMap in both tile changes.
        tileMapPos = TilesController.Instance.propMap.WorldToCell(transform.position);
    }

    private IEnumerator WaitForRaise()
    {
        yield return new WaitForSeconds(1);
        TilesController.SetTileAtPosition(ref TilesController.Instance.bgPropMap, tileMapPos, null);
        TilesController.SetTileAtPosition(ref TilesController.Instance.propMap, tileMapPos, wavingTile);
    }
}
