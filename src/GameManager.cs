using System.Collections.Generic;
using UnityEngine;

// -------------------------------------------

public class GameManager : Singleton<GameManager>{

	[Header("Players Info")]
	public float TimeForPlay;
	public int maxPlayer;
	public List<int> score;
	public float frameLimiter;
	public List<Color> allColors;
	public List<AudioClip> allScreams;

	//-------------------------------------

	private void Awake() {
		// Survives scene loads, so the maxPlayer chosen on the start screen reaches the level. The
		// start screen's own GameManager, met again after a race, gives way to the one kept.
		if (_instance != null && _instance != this) {
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
	}
}
