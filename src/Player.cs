/*
 * Groups one player's id, Route and Slug. CreatePlayer instantiates both from Resources under the
 * game transform and hands the route, start position, colour and a sorting order to the slug.
 * PlayerUpdate moves the slug only while the route has points.
 */
using System.Collections.Generic;
using UnityEngine;

// -------------------------------------------

public class Player : MonoBehaviour {
	
	public int id;
	public Route route;
	public Slug slug;
	public List<float> times;
	public Color playerColor;

	//-------------------------------------


	public void CreatePlayer(int id, Transform gameTransform) {
		this.id = id;
		Route rt = Instantiate(Resources.Load("Route") as GameObject, gameTransform).GetComponent<Route>();
		rt.name = "Route " + id;
		rt.transform.position = Vector3.zero;
		route = rt;

		Slug slug = Instantiate(Resources.Load("Slug") as GameObject, gameTransform).GetComponent<Slug>();
		slug.name = "Slug " + id;
		slug.id = id;
		// Sorting base (id + 1) * 4 gives each slug its own band. For id 0 the base is 4 and its
		// parts use 1–4; for id 1 the base is 8 and its parts use 5–8.
		slug.CreateSlug(route, LevelManager.Instance.startPosition, LevelManager.Instance.whereToWatch, playerColor, ((id + 1) * 4));
		this.slug = slug;
	}

	public void SetInvalid() {
		slug.gameObject.SetActive(false);
	}

	public void PlayerUpdate() {
		if (route.IsValid()) {
			slug.Move(route);
		}
	}


}
