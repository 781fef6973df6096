/*
 * Shows the level's time bar and fades the black screen. Awake registers the object as
 * UI.Instance, which callers use.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class UI : Singleton<UI> {

	[Header("Time")]
	public SpriteRenderer timeBar;
	[Header("Fade")]
	public SpriteRenderer blackScreen;

	//-------------------------------------

	private void Awake() {
		_instance = this;
	}

	/// <summary>
	/// The bar's width is the share of TimeForPlay that is left.
	/// </summary>
	public void TimerBar(float time) {
		// For example, time 2.5 with TimeForPlay 5 gives an x scale of 0.5.
		timeBar.transform.localScale = new Vector3(time / GameManager.Instance.TimeForPlay, 1, 1);
	}

	public void ShowTimeBar(bool show, Color color) {
		timeBar.color = color;
		timeBar.gameObject.SetActive(show);
	}

	public IEnumerator FadeToBlack(bool toBlack, float time) {
		blackScreen.DOColor(toBlack ? Color.black : new Color(0, 0, 0, 0), time);
		// Yielding this routine resumes the caller once the fade's time has passed.
		yield return new WaitForSeconds(time);
	}
}
