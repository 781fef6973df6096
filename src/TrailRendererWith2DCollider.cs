using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Leaves a trail where the slug has passed: an object of its own tagged "Trail", whose edge
/// collider lets the other slugs feel it. The slug keeps it as its own trail.
/// </summary>
public class TrailRendererWith2DCollider : MonoBehaviour {

	public float pointSpacing = 0.1f;
	public float trailWidth = 0.1f;

	private GameObject trail;
	private LineRenderer line;
	private EdgeCollider2D edge;
	private List<Vector2> points = new List<Vector2>();

	//-------------------------------------

	private void Awake() {
		trail = new GameObject("Trail");
		trail.tag = "Trail";
		line = trail.AddComponent<LineRenderer>();
		edge = trail.AddComponent<EdgeCollider2D>();
		edge.edgeRadius = trailWidth;
		GetComponent<Slug>().trail = trail;
	}

	public void ChangeTrailMaterial(Material material) {
		line.sharedMaterial = material;
	}

	private void Update() {
		Vector3 pos = transform.position;
		if (points.Count == 0 || Vector3.Distance(points[points.Count - 1], pos) > pointSpacing) {
			points.Add(pos);
			line.positionCount = points.Count;
			line.SetPosition(points.Count - 1, pos);
			edge.points = points.ToArray();
		}
	}
}
