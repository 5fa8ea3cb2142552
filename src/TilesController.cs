using UnityEngine;
using UnityEngine.Tilemaps;

[DisallowMultipleComponent]
public class TilesController : MonoBehaviour
{
    public static TilesController Instance;

    public Tilemap propMap;
    public Tilemap bgPropMap;

    private void Awake()
    {
        // One per level: the level loaded last holds the instance.
        Instance = this;
    }

    public static void SetTileAtPosition(ref Tilemap map, Vector3Int position, TileBase tile)
    {
        map.SetTile(position, tile);
    }
}
