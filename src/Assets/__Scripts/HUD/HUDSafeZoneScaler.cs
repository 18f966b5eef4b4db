/*
 * On Start, shrinks the attached RectTransform at top and bottom by half the share of a 1080-unit
 * screen height that lies outside GamePositionHelper.VISIBLE_SCREEN_RATIO.
 */
using UnityEngine;

public class HUDSafeZoneScaler : MonoBehaviour
{
	private const int SCREEN_HEIGHT = 1080;
	
	void Start ()
	{
		RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
		float visibleRatio = GamePositionHelper.VISIBLE_SCREEN_RATIO;

		Vector2 offsetMin = rectTransform.offsetMin;
		Vector2 offsetMax = rectTransform.offsetMax;
		
		// With a ratio of 0.9, each edge is inset by (0.1 × 1080) / 2 = 54, so the bottom offset
		// is 54 and the top offset is -54.
		offsetMin.y = ((1 - visibleRatio) * SCREEN_HEIGHT) / 2;
		offsetMax.y = -((1 - visibleRatio) * SCREEN_HEIGHT) / 2;

		rectTransform.offsetMin = offsetMin;
		rectTransform.offsetMax = offsetMax;
	}
}
