using UnityEngine;

/// <summary>
/// A body part of the slug: it keeps gap units behind toFollow, turned to face it.
/// </summary>
public class SlugFollow : MonoBehaviour {

	public GameObject toFollow;
	public float gap = 0.3f;

	//-------------------------------------

	private void Update() {
		Vector3 newVector = toFollow.transform.position - transform.position;
		float distance = Vector3.Distance(toFollow.transform.position, transform.position);
		if (distance > 0) {
			transform.position = toFollow.transform.position - newVector * (gap / distance);
		}
		float angle = Mathf.Atan2(newVector.y, newVector.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
	}
}
