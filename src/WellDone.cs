/*
 * Tints the SpriteRenderer that must sit on the same object.
 */
using UnityEngine;

public class WellDone : MonoBehaviour {

	public void SetColor(Color color) {
		GetComponent<SpriteRenderer>().color = color;
	}
}
