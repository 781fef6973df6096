/*
 * Moves one player's snail along its Route. The head steps from point to point. Three body parts
 * made in CreateSlug each chase the part ahead through SlugFollow. Speed comes from segment
 * length, scaled by trailSpeed and trackSpeed, which the trigger callbacks set as the head crosses
 * trails and leaves the track. Staying on an object named "FinishLine" claims the win in
 * LevelManager.
 */
using UnityEngine;

public class Slug : MonoBehaviour {

	[Header ("ID")]
	public int id;

	/// <summary>
	/// Speed multipliers. trailSpeed is 2 while on a "Trail" collider, else 1. trackSpeed is 1 on a
	/// "Track" collider and 0.5 after leaving one.
	/// </summary>
	public float trackSpeed = 1, trailSpeed = 1;
	[HideInInspector]
	public GameObject trail;
	[HideInInspector]
	public int headIndex;
	public float framedSpeed;

	public Transform bodyStart, body2Start, tailStart;
	private GameObject bodyBig, bodySmall, tail;
	public Animator anim;
	public AudioSource scream;
	public GameObject sweat;
	//-------------------------------------
	
	public void CreateSlug (Route path, Transform startPos, Transform whereToWatch, Color slugColor, int sortOrderPass) {
		trackSpeed = 1;
		trailSpeed = 1;
		transform.GetChild(0).GetComponent<SpriteRenderer>().color = slugColor;
		transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder =  sortOrderPass;
		bodyBig = Instantiate(Resources.Load("BodyBig") as GameObject, LevelManager.Instance.gameTransform);
		bodyBig.GetComponent<SlugFollow>().toFollow = this.gameObject;
		bodyBig.transform.GetChild(0).GetComponent<SpriteRenderer>().color = slugColor;
		bodyBig.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = sortOrderPass - 2;
		bodySmall = Instantiate(Resources.Load("BodySmall") as GameObject, LevelManager.Instance.gameTransform);
		bodySmall.GetComponent<SlugFollow>().toFollow = this.bodyBig;
		bodySmall.transform.GetChild(0).GetComponent<SpriteRenderer>().color = slugColor;
		bodySmall.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = sortOrderPass - 1;
		tail = Instantiate(Resources.Load("Tail") as GameObject, LevelManager.Instance.gameTransform);
		tail.GetComponent<SlugFollow>().toFollow = this.bodySmall;
		tail.transform.GetChild(0).GetComponent<SpriteRenderer>().color = slugColor;
		tail.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = sortOrderPass - 3;
		GetComponent<TrailRendererWith2DCollider>().ChangeTrailMaterial(Resources.Load("TrailMaterial" + id) as Material);
		scream.clip = GameManager.Instance.allScreams[id];
		SetSlugStart(startPos.transform.position, whereToWatch.transform.position, false);
	}

	public void SetSlug(Vector3 pos) {
		headIndex = 0;
		transform.position = pos;
		// Moves the body parts to the anchor transforms so they don't trail in from where the
		// snail was created.
		bodySmall.transform.position = bodyStart.position;
		bodyBig.transform.position = body2Start.position;
		tail.transform.position = tailStart.position;
		gameObject.SetActive(true);
		bodyBig.gameObject.SetActive(true);
		bodySmall.gameObject.SetActive(true);
		tail.gameObject.SetActive(true);
	}

	public void SetSlugStart(Vector3 pos, Vector3 whereToWatch, bool enableSlug) {
		headIndex = 0;
		transform.position = pos;
		bodySmall.transform.position = bodyStart.position;
		bodyBig.transform.position = body2Start.position;
		tail.transform.position = tailStart.position;
		gameObject.SetActive(enableSlug);
		bodyBig.gameObject.SetActive(enableSlug);
		bodySmall.gameObject.SetActive(enableSlug);
		tail.gameObject.SetActive(enableSlug);
		// Atan2 gives the angle from +x; subtracting 90 turns the sprite's up axis to it. For a
		// target straight to the right, the angle 0 becomes -90, so up points right.
		Vector3 newVector = whereToWatch - transform.position;
		float angle = Mathf.Atan2(newVector.y, newVector.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
	}

	public void Move (Route route) {
		// The head advances to the next point once within 0.2 units of the current one. At the
		// last point it stays there.
		if (Vector3.Distance(transform.position, route.GetPoint(headIndex)) < 0.2f && route.HasPoint(headIndex + 1)) {
			headIndex++;
		}

		Vector3 target = route.GetPoint(headIndex);
		if (route.HasPoint(headIndex + 1)) {
			target = route.GetPoint(headIndex + 1);
		}
		Vector3 source = route.GetPoint(target == route.GetPoint(headIndex) ? headIndex - 1 : headIndex);
		// Speed is based on the next segment's length, or, where that is 0 as at the last point,
		// on the one that leads to the current point. For a 0.3 segment: 0.3/0.016 = 18.75
		// units/s, doubled on a trail, halved off the track.
		framedSpeed = GetSpeed(target, source);
		TranslateAndRotate(this.gameObject, route.GetPoint(headIndex), framedSpeed);
	}

	private void TranslateAndRotate(GameObject what, Vector3 where, float realSpeed) {
		// The step per frame is deltaTime × speed × frameLimiter. At 60 fps with frameLimiter 1,
		// 18.75 units/s moves about 0.31 units a frame, and MoveTowards never overshoots the
		// point.
		what.transform.position = Vector3.MoveTowards(what.transform.position, where, Time.deltaTime * realSpeed * GameManager.Instance.frameLimiter);
		Vector3 newVector = where - what.transform.position;
		float angle = Mathf.Atan2(newVector.y, newVector.x) * Mathf.Rad2Deg;
		// Blending 15% toward the target angle each frame smooths sharp turns.
		what.transform.rotation = Quaternion.Lerp(what.transform.rotation, Quaternion.AngleAxis(angle - 90, Vector3.forward), 0.15f);
	}

	public float GetSpeed(Vector3 to, Vector3 from) {
		// Also writes framedSpeed as a side effect.
		framedSpeed = Vector3.Distance(to, from) / 0.016f;
		framedSpeed = framedSpeed * trailSpeed * trackSpeed;
		return (framedSpeed);
	}

	/// <summary>
	/// Enter applies the multiplier at once, Stay reapplies it every physics step and adds the
	/// sound and animation, and Exit undoes both.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject == trail) return;
		if (collision.gameObject.CompareTag("Trail")) {
			trailSpeed = 2;
		}
		if (collision.gameObject.CompareTag("Track")) {
			trackSpeed = 1;
		}
	}

	private void OnTriggerStay2D(Collider2D collision) {
		// The finish check runs before the own-trail return, and the -1 test keeps only the first
		// slug to arrive.
		if (collision.gameObject.name == "FinishLine" && LevelManager.Instance.winnerID == -1) {
			LevelManager.Instance.winnerID = this.id;
		}
		if (collision.gameObject == trail) return;
		if (collision.gameObject.CompareTag("Trail")) {
			trailSpeed = 2;
			anim.SetBool("isScreaming", true);
			if (!scream.isPlaying) scream.Play();
		}
		if (collision.gameObject.CompareTag("Track")) {
			trackSpeed = 1;
			sweat.gameObject.SetActive(false);
		}
	}

	private void OnTriggerExit2D(Collider2D collision) {
		if (collision.gameObject == trail) return;
		if (collision.gameObject.CompareTag("Trail")) {
			trailSpeed = 1;
			anim.SetBool("isScreaming", false);
			scream.Stop();
		}
		if (collision.gameObject.CompareTag("Track")) {
			// Leaving the track halves speed and shows the sweat object until the snail touches a
			// "Track" collider again.
			trackSpeed = 0.5f;
			sweat.gameObject.SetActive(true);
		}
	}
}
