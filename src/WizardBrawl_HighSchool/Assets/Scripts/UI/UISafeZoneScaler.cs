/*
 * Once, at Start, scales this UI element evenly in x and y by the visible screen ratio, leaving z
 * at 1.
 */
using UnityEngine;

public class UISafeZoneScaler : MonoBehaviour
{
    void Start()
    {
        RectTransform r = gameObject.GetComponent< RectTransform >();

        float scaleValue = GamePositionHelper.VISIBLE_SCREEN_RATIO;

        r.transform.localScale = new Vector3( scaleValue, scaleValue, 1f );
    }
}
