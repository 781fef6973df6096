/*
 * Stores a player's path as LineRenderer positions. The same positions draw the line and serve as
 * the point list Slug walks. Every point is flattened to z 0, and a route with no positions counts
 * as invalid.
 */
using System.Collections.Generic;
using UnityEngine;

public class Route : MonoBehaviour {

	private LineRenderer lineRend;

	private void Awake() {
		lineRend = GetComponent<LineRenderer>();
	}

	public bool IsValid() {
		return lineRend.positionCount > 0;
	}

	public void Add(List<Vector3> points) {
		// Replaces any earlier points rather than appending to them.
		lineRend.positionCount = 0;
		foreach(Vector3 p in points) {
			AddPoint(p);
		}
	}

	public void AddPoint(Vector3 pos) {
		lineRend.positionCount++;
		lineRend.SetPosition(lineRend.positionCount - 1, new Vector3(pos.x, pos.y, 0));
	}

	/// <summary>
	/// The default index of -1 returns the last point.
	/// </summary>
	public Vector3 GetPoint (int index = -1) {
		if (index == -1) {
			return lineRend.GetPosition(lineRend.positionCount - 1);
		}
		return lineRend.GetPosition(index);
	}

	public bool HasPoint(int index) {
		// Checks only the upper bound; callers pass indices from 0 upward.
		return index < lineRend.positionCount;
	}

	public void Reset() {
		lineRend.positionCount = 0;
	}

	private void OnDrawGizmos() {
		for (int i = 0; i < lineRend.positionCount; i++) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(lineRend.GetPosition(i), 0.1f);
		}
	}
}
