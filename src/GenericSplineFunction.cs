/*
 * A smooth curve through a list of points (Catmull-Rom), walked by a position measured in units:
 * 1000 units from one point to the next. Update loops back to the start, UpdateUntilEnd stops on
 * the last point. A curve whose last point is its first one is closed, so it loops smoothly.
 */
using System.Collections.Generic;

using UnityEngine;

namespace ZENVOVIK
{
	public class GenericSplineFunction
	{
		private const float UNITS_BETWEEN_POINTS = 1000.0f;

		private List<Vector3> pointList = new List<Vector3> ();

		private bool completed = false;

		private bool closed = false;

		// Position along the curve, from 0 to TotalLength.
		private float actualPosition = 0.0f;

		// Adds the next point; last completes the curve, which only then starts to move.
		public void AddPoint (Vector3 point, bool last)
		{
			pointList.Add (point);

			if (last) {
				completed = true;
				closed = pointList.Count > 2 && pointList [0] == pointList [pointList.Count - 1];
				actualPosition = 0.0f;
			}
		}

		// Length of the whole curve in units: 1000 for each pair of consecutive points.
		public int TotalLength
		{
			get {
				if (pointList.Count < 2) {
					return 0;
				}
				return (int)UNITS_BETWEEN_POINTS * (pointList.Count - 1);
			}
		}

		public Vector3 GetActualPoint ()
		{
			return GetPoint (actualPosition);
		}

		// Moves step units forward, starting again from the first point after the last one.
		public void Update (float step)
		{
			if (!completed || TotalLength <= 0) {
				return;
			}

			float totalLength = TotalLength;
			actualPosition = (actualPosition + step) % totalLength;
			if (actualPosition < 0.0f) {
				actualPosition += totalLength;
			}
		}

		// Moves step units forward and stays on the last point once it is reached.
		public void UpdateUntilEnd (float step)
		{
			if (!completed) {
				return;
			}

			actualPosition += step;
			if (actualPosition > TotalLength) {
				actualPosition = TotalLength;
			}
			if (actualPosition < 0.0f) {
				actualPosition = 0.0f;
			}
		}

		// Back to the first point.
		public void Restart ()
		{
			actualPosition = 0.0f;
		}

		// Straight to the last point.
		public void ForceEnd ()
		{
			actualPosition = TotalLength;
		}

		// The point of the curve at position units from its start (held between 0 and TotalLength).
		public Vector3 GetPoint (float position)
		{
			int count = pointList.Count;
			if (count == 0) {
				return Vector3.zero;
			}
			if (count == 1 || position <= 0.0f) {
				return pointList [0];
			}
			if (position >= TotalLength) {
				return pointList [count - 1];
			}

			int segment = (int)(position / UNITS_BETWEEN_POINTS);
			if (segment > count - 2) {
				segment = count - 2;
			}
			float t = (position - segment * UNITS_BETWEEN_POINTS) / UNITS_BETWEEN_POINTS;

			Vector3 p1 = pointList [segment];
			Vector3 p2 = pointList [segment + 1];
			Vector3 p0 = GetNeighbour (segment - 1);
			Vector3 p3 = GetNeighbour (segment + 2);

			// Catmull-Rom: starts on p1, ends on p2, with tangents taken from the points around them.
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * ((2.0f * p1)
				+ (p2 - p0) * t
				+ (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t2
				+ (3.0f * p1 - p0 - 3.0f * p2 + p3) * t3);
		}

		// The point at index, reaching past the ends: around the loop when the curve is closed,
		// else the end point itself.
		private Vector3 GetNeighbour (int index)
		{
			int count = pointList.Count;
			if (index < 0) {
				return closed ? pointList [count - 2] : pointList [0];
			}
			if (index >= count) {
				return closed ? pointList [1] : pointList [count - 1];
			}
			return pointList [index];
		}
	}
}
