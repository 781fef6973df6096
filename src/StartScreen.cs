/*
 * Start menu for picking 2, 3 or 4 players. A disclaimer shows for 5 seconds, or until the first
 * click, before the choices respond. Hovering a "Player_N" object highlights it through the
 * _InvertColors shader property, and clicking it stores the count in GameManager and loads a
 * random level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartScreen : MonoBehaviour {
	public SpriteRenderer p2, p3, p4;
	public GameObject disclaimer;
	private bool canClick;
	public AudioSource audioSource;

	//-------------------------------------

	public void StartGame (int num) {
		GameManager.Instance.maxPlayer = num;
		// The argument is a capacity only, so the list starts with no scores.
		GameManager.Instance.score = new List<int>(num);
		// The integer Random.Range excludes its upper bound, so this loads Level1 to Level4.
		SceneManager.LoadScene("Level" + UnityEngine.Random.Range(1, 5));
	}

	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
		// The first click skips the disclaimer and is used up, so it cannot also pick a player
		// count.
		if (Input.GetMouseButtonDown(0) && !canClick) {
			StopAllCoroutines();
			disclaimer.gameObject.SetActive(false);
			canClick = true;
			audioSource.Play();
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);

		if (hit.collider != null) {
			int num = 0;
			switch (hit.collider.gameObject.name) {
				case "Player_2":
					num = 2;
					// These set the value on sharedMaterial, so every renderer using that material
					// changes with it.
					p2.sharedMaterial.SetFloat("_InvertColors", 1);
					p3.sharedMaterial.SetFloat("_InvertColors", 0);
					p4.sharedMaterial.SetFloat("_InvertColors", 0);
					break;
				case "Player_3":
					num = 3;
					p2.sharedMaterial.SetFloat("_InvertColors", 0);
					p3.sharedMaterial.SetFloat("_InvertColors", 1);
					p4.sharedMaterial.SetFloat("_InvertColors", 0);
					break;
				case "Player_4":
					num = 4;
					p2.sharedMaterial.SetFloat("_InvertColors", 0);
					p3.sharedMaterial.SetFloat("_InvertColors", 0);
					p4.sharedMaterial.SetFloat("_InvertColors", 1);
					break;
			}
			if (Input.GetMouseButtonDown(0)) {
				StartGame(num);
			}
		} else {
			p2.sharedMaterial.SetFloat("_InvertColors", 0);
			p3.sharedMaterial.SetFloat("_InvertColors", 0);
			p4.sharedMaterial.SetFloat("_InvertColors", 0);
		}
	}

	/// <summary>
	/// Waits the full 5 seconds unless the first click stops it early; it then enables the choices.
	/// </summary>
	private IEnumerator ShowDisc() {
		disclaimer.gameObject.SetActive(true);
		yield return new WaitForSeconds(5);
		disclaimer.gameObject.SetActive(false);
		audioSource.Play();
		canClick = true;
	}

	public void Start() {
		StartCoroutine(ShowDisc());
	}
}
