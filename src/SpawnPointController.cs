/*
 * On Start, moves the persistent player here, records this spot as its last checkpoint, then
 * clears this cell's tile from the parent Tilemap.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class SpawnPointController : MonoBehaviour
{

    void Start()
    {
        Tilemap spawns = transform.parent.GetComponent<Tilemap>();
        PlayerController.instance.transform.position = transform.position;
        PlayerController.LastCheckpoint = transform.position;
        var pos = spawns.WorldToCell(transform.position);
        spawns.SetTile(pos, null);

    }
}
