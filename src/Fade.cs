/*
 * A component whose Start and Update bodies are empty, so it changes nothing at run time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fade : MonoBehaviour {
	private void Start() {
	}

	private void Update() {
	}
}
