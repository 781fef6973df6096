/*
 * Shows the winner by tinting both sprites with the winner's colour and picking animator
 * controller p1–p4 for ids 0–3. Any other id leaves the controller as it was. It then waits 5
 * seconds so a caller yielding on it pauses that long.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerWin : MonoBehaviour {
	public RuntimeAnimatorController p1, p2, p3, p4;
	public Animator playerAnim;
	public SpriteRenderer winSprite, pSprite;

	public IEnumerator Set(int id, Color color) {		//bruttino ma proprio brutto
		winSprite.color = color;
		pSprite.color = color;


		switch (id) {
			case 0:
				playerAnim.runtimeAnimatorController = p1;
				break;
			case 1:
				playerAnim.runtimeAnimatorController = p2;
				break;
			case 2:
				playerAnim.runtimeAnimatorController = p3;
				break;
			case 3:
				playerAnim.runtimeAnimatorController = p4;
				break;
		}
		yield return new WaitForSeconds(5f);
	}
}
