/*
 * Slides this object between showPos and hidePos in local space, moving a fixed fraction (coeff)
 * of the remaining gap on each physics step. Show and Hide are coroutines the caller must start,
 * and each one calls StopAllCoroutines on this component before its loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{

    public Vector3 showPos = new Vector3(0, 0, 0);
    public Vector3 hidePos = new Vector3(1920, 0, 0);

    [SerializeField]
    float coeff = 0.1f;

    public IEnumerator Show()
    {
        StopAllCoroutines();
        // With coeff 0.1, a 1920-unit gap shrinks to about 1728 after one step. Under 0.1 units
        // the loop ends and the position snaps exactly.
        while (Vector2.Distance(transform.localPosition, showPos) > 0.1f)
        {
            transform.localPosition = Vector2.Lerp(transform.localPosition, showPos, coeff);
            yield return new WaitForFixedUpdate();
        }
        transform.localPosition = showPos;
    }

    public IEnumerator Hide()
    {
        StopAllCoroutines();
        while (Vector2.Distance(transform.localPosition, hidePos) > 0.1f)
        {
            transform.localPosition = Vector2.Lerp(transform.localPosition, hidePos, coeff);
            yield return new WaitForFixedUpdate();
        }
        transform.localPosition = hidePos;
    }

    void TestShow()
    {
        StartCoroutine(Show());
    }
    void TestHide()
    {
        StartCoroutine(Hide());
    }

}
