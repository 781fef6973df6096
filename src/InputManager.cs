/*
 * Lets one player at a time draw a route with the mouse, from an object on startingLayer to one on
 * endingLayer, within GameManager.TimeForPlay seconds. LevelManager yields on WaitForPlay, which
 * resets the shared fields and turns input on. While input is on, Update tracks presses, drags and
 * releases. The turn ends when a release lands on the end area (routeDone) or when the clock runs
 * out. The clock only counts down after the first press. LevelManager then reads routeDone and
 * routePoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InputManager : Singleton<InputManager> {

	[Header("Interal")]
	public LayerMask startingLayer;
	[Header("Interal")]
	public LayerMask endingLayer;
	public bool isDrawing, routeDone;
	public float colorErrorTime;

	// -------------------------------

	private bool enableInput;
	private float time;
	private bool firstClick;
	private bool hasTouchedEnd;

	[Header ("Exposed")]
	public List<Vector3> routePoints;
	public float routerSpeed;
	public GameObject mouseTrail;
	public TrailRenderer trailMaterial;
	//-------------------------------------

	private void Awake() {
		_instance = this;
	}

	/// <summary>
	/// Raycasts in 2D from the mouse through the main camera against the given mask. On a hit it
	/// returns the hit object's transform position rather than the exact hit point, so a route
	/// begins and ends on those objects' centres. It returns null when nothing on the mask is under
	/// the cursor.
	/// </summary>
	public Vector3? CheckPoint(LayerMask where) {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, where);

		if (hit.collider != null) {
			return (hit.transform.position);
		}
		return (null);
	}

	/// <summary>
	/// Until the first press, time is not reduced, so this loop waits for the player without limit.
	/// </summary>
	public IEnumerator WaitForPlay(Player p) {
		trailMaterial.startColor = GameManager.Instance.allColors[p.id];
		trailMaterial.endColor = GameManager.Instance.allColors[p.id];
		routePoints = new List<Vector3>();
		time = GameManager.Instance.TimeForPlay;
		UI.Instance.TimerBar(time);
		LevelManager.Instance.background.DOColor(Color.white, colorErrorTime);
		LevelManager.Instance.aLetter.DOColor(Color.black, 0.2f);
		LevelManager.Instance.bLetter.DOColor(Color.black, 0.2f);
		hasTouchedEnd = false;
		routeDone = false;
		firstClick = false;
		isDrawing = false;
		enableInput = true;
		while (time > 0 && !routeDone) {
			yield return null;
		}
		enableInput = false;
		// A failed or timed-out turn leaves an empty list, which LevelManager treats as no route.
		if (!routeDone) {
			routePoints.Clear();
		}
	}

	public void Update() {
		if (!enableInput) return;
		if (firstClick) {
			time -= Time.deltaTime;
			UI.Instance.TimerBar(time);
			// Clamping to exactly 0 lets the release handler below tell a timed-out turn by time
			// == 0.
			if (time <= 0) {
				time = 0;
				routeDone = false;
			}
		}
		// Any press starts the clock, highlights aLetter and starts the draw sound. Points are
		// only recorded if the press is over startingLayer.
		if (Input.GetMouseButtonDown(0) && !isDrawing && enableInput) {
			routePoints.Clear();
			routeDone = false;
			hasTouchedEnd = false;
			Vector3? pos = CheckPoint(startingLayer);
			if (pos.HasValue) {
				routePoints.Add(pos.Value);
				isDrawing = true;
			}
			firstClick = true;
			LevelManager.Instance.aLetter.DOColor(GameManager.Instance.allColors[2], 0.2f);
			LevelManager.Instance.PlayTITI();
			Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			mouseTrail.gameObject.transform.position = new Vector3 (temp.x, temp.y, 0);
			trailMaterial.Clear();
			mouseTrail.gameObject.SetActive(true);
		}
		if (Input.GetMouseButton(0) && isDrawing && enableInput) {
			Vector3 rawPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector3 pos = routePoints[routePoints.Count - 1];
			mouseTrail.gameObject.transform.position = new Vector3(rawPos.x, rawPos.y, 0);
			// Only samples more than 0.2 units from the last stored point are kept, so slow drags
			// don't pile up points.
			if (Vector3.Distance(rawPos, pos) > 0.2f) {
				routePoints.Add(rawPos);
			}
			Vector3? endPos = CheckPoint(endingLayer);
			// hasTouchedEnd makes this reaction run once per stroke rather than every frame spent
			// over the end area.
			if (endPos.HasValue && !hasTouchedEnd) {
				LevelManager.Instance.StopTITI();
				hasTouchedEnd = true;
				LevelManager.Instance.bLetter.DOColor(GameManager.Instance.allColors[2], 0.2f);
			}
			// Dragging onto the end area and then off it again cancels the stroke. Points are
			// dropped and the background turns allColors[3], so the player must press again on the
			// start area.
			if (!endPos.HasValue && hasTouchedEnd) {
				isDrawing = false;
				LevelManager.Instance.background.DOColor(GameManager.Instance.allColors[3], colorErrorTime);
				LevelManager.Instance.aLetter.DOColor(Color.black, 0.2f);
				LevelManager.Instance.bLetter.DOColor(Color.black, 0.2f);
				routePoints.Clear();
			}
		}
		// A release over endingLayer appends the end object's position and sets routeDone, which
		// ends WaitForPlay's loop. A release anywhere else flashes the error colour and clears the
		// points.
		if (Input.GetMouseButtonUp(0) && isDrawing && enableInput) {
			if (time == 0) return;
			mouseTrail.gameObject.SetActive(false);
			isDrawing = false;
			Vector3? pos = CheckPoint(endingLayer);
			if (pos.HasValue) {
				routePoints.Add(pos.Value);
				routeDone = true;
			} else {
				LevelManager.Instance.background.DOColor(GameManager.Instance.allColors[3], colorErrorTime).OnComplete(() => LevelManager.Instance.background.DOColor(Color.white, colorErrorTime));
				LevelManager.Instance.aLetter.DOColor(Color.black, 0.2f);
				LevelManager.Instance.bLetter.DOColor(Color.black, 0.2f);
				routePoints.Clear();
			}
		}
		// Runs even when an earlier drag-off already cleared isDrawing, so the letters and
		// background go back to their neutral colours on release.
		if (Input.GetMouseButtonUp(0) && hasTouchedEnd && enableInput) {
			LevelManager.Instance.aLetter.DOColor(Color.black, 0.2f);
			LevelManager.Instance.bLetter.DOColor(Color.black, 0.2f);
			LevelManager.Instance.background.DOColor(Color.white, colorErrorTime);
		}
	}

	private void OnDrawGizmos() {
		foreach (Vector3 p in routePoints) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(p, 0.1f);
		}
	}
}
