/*
 * Samples a Bezier curve of any degree at evenly spaced parameters, finding each point by
 * recursive pairwise interpolation of the control points.
 */
using UnityEngine;

public class BezierUtil {
	public static Vector3[] GetBezier(Vector3[] controlPoints, int outputSegmentCount) {
		Vector3[] points = new Vector3[outputSegmentCount + 1];

		for (int i = 0; i <= outputSegmentCount; i++) {
			// With outputSegmentCount 4, t runs 0, 0.25, 0.5, 0.75, 1, so the first and last
			// samples equal the first and last control points.
			float t = (float) i / (float)outputSegmentCount;
			points[i] = _GetBezierPoint(t, controlPoints, 0, controlPoints.Length);
		}

		return points;
	}

	static Vector3 _GetBezierPoint(float t, Vector3[] controlPoints, int index, int count) {
		if (count == 1) {
			return controlPoints[index];
		}
		// Each level blends two curves one degree lower, and only x and y are interpolated, so
		// every returned point has z of 0.
		Vector3 P0 = _GetBezierPoint(t, controlPoints, index, count - 1);
		Vector3 P1 = _GetBezierPoint(t, controlPoints, index + 1, count - 1);
		return new Vector3((1f - t) * P0.x + t * P1.x, (1f - t) * P0.y + t * P1.y);
	}
}
