/*
 * Scrolls the RawImage's texture by moving its UV rectangle x and y units per second, keeping its
 * size unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewMonoBehaviourScript : MonoBehaviour
{
    [SerializeField]
    RawImage _img;
    [SerializeField]
    float x, y;

    private void Update()
    {
        _img.uvRect = new Rect(_img.uvRect.position + new Vector2(x, y) * Time.deltaTime, _img.uvRect.size);
    }
}
