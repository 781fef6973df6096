/*
 * Runs one level. It builds a Player for each of GameManager.maxPlayer, then lets each one draw a
 * route in turn through InputManager. If at least one route is valid, it switches gameState to
 * Playing, and from then on Update advances every player's slug each frame. It then waits until a
 * Slug writes winnerID, shows the winner and reloads "Intro". If no route is valid, it goes
 * straight back to "Intro". FlashingColor loops read the same gameState to know when to stop.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

// -------------------------------------------

public enum GameState {
	Idle,
	Drawing,
	Playing,
	End
}

// -------------------------------------------

public class LevelManager : Singleton<LevelManager> {

	[SerializeField]
	private GameState _gameState;
	public GameState gameState { get { return _gameState; } set { _gameState = value; } }

	[Header ("Canvas Info")]
	public Transform playerTransform;
	public Transform gameTransform;
	public Transform startPosition;
	public Transform whereToWatch;
	public SpriteRenderer background, aLetter, bLetter;
	public float psychoTime;

	[Header("Audio")]
	public AudioSource drawAudio;
	public AudioSource levelAudio;

	[Header("Players")]
	public List<Player> players;
	public int winnerID;
	public PlayerMark playerMark;
	public PlayerWin playerWin;
	public WellDone wellDone;

	[Header("Escargo")]
	public GameObject escargoPanel;

	//-------------------------------------

	private void Awake() {
		_instance = this;
		Application.targetFrameRate = 60;
	}

	private void Start() {
		CreatePlayers(GameManager.Instance.maxPlayer);
		StartCoroutine(StartGame());
	}

	public void PlayTITI() {
		drawAudio.Play();
	}

	public void StopTITI() {
		drawAudio.Stop();
	}

	public IEnumerator StartGame() {
		foreach (Player p in players) {
			drawAudio.Stop();
			playerMark.SetMark(p.id, GameManager.Instance.allColors[p.id]);
			UI.Instance.ShowTimeBar(true, GameManager.Instance.allColors[p.id]);
			gameState = GameState.Drawing;
			// Yielding the nested coroutine pauses this loop until the player's turn ends, so
			// routeDone and routePoints are final when read below.
			yield return InputManager.Instance.WaitForPlay(p);
			if (InputManager.Instance.routeDone) { 			// route OK
				// Route.Add copies the points into the LineRenderer, so the list InputManager
				// rebuilds next turn does not change this route.
				p.route.Add(InputManager.Instance.routePoints);
				wellDone.SetColor(GameManager.Instance.allColors[p.id]);
				wellDone.gameObject.SetActive(true);
				yield return new WaitForSeconds(1);
				wellDone.gameObject.SetActive(false);
			} else { 										// route NO
				// An emptied route reports IsValid false, which keeps this player out of the race
				// below.
				p.route.Reset();
			}
			UI.Instance.ShowTimeBar(false, GameManager.Instance.allColors[p.id]);
		}
		int howManyPlayers = 0;
		foreach (Player p in players) {
			if (p.route.IsValid()) howManyPlayers++;
		}
		if (howManyPlayers == 0) {
			SceneManager.LoadScene("Intro");
		} else {
			gameState = GameState.Playing;

			drawAudio.Stop();
			playerMark.gameObject.SetActive(false);
			escargoPanel.SetActive(true);
			levelAudio.Play();
			yield return UI.Instance.FadeToBlack(true, 2.2f);

			StartCoroutine(FlashingColor());
			StartCoroutine(FlashingColor());
			winnerID = -1;
			foreach (Player p in players) {
				if (p.route.IsValid()) {
					howManyPlayers++;
					// Each valid slug starts at its route's first point; invalid players have
					// their slug hidden.
					p.slug.SetSlug(p.route.GetPoint(0));
				} else {
					p.SetInvalid();
				}
			}
			escargoPanel.SetActive(false);
			yield return UI.Instance.FadeToBlack(false, 0.1f);
			// -1 means no winner yet. Slug.OnTriggerStay2D sets the first id to reach the finish,
			// and that ends this wait.
			while (winnerID == -1) {
				yield return null;
			}
			playerWin.gameObject.SetActive(true);
			// PlayerWin.Set holds for 5 seconds before the scene reloads.
			yield return playerWin.Set(winnerID, GameManager.Instance.allColors[winnerID]);
			SceneManager.LoadScene("Intro");
		}
	}

	/// <summary>
	/// Cycles the background through allColors 0 to 3, holding each for psychoTime, so allColors
	/// needs at least four entries. gameState is only checked at the top of each cycle, so a cycle
	/// in progress finishes before white is restored.
	/// </summary>
	public IEnumerator FlashingColor() {
		while(gameState == GameState.Playing) {
			background.DOColor(GameManager.Instance.allColors[0], 0);
			yield return new WaitForSeconds(psychoTime);
			background.DOColor(GameManager.Instance.allColors[1], 0);
			yield return new WaitForSeconds(psychoTime);
			background.DOColor(GameManager.Instance.allColors[2], 0);
			yield return new WaitForSeconds(psychoTime);
			background.DOColor(GameManager.Instance.allColors[3], 0);
			yield return new WaitForSeconds(psychoTime);
		}
		background.color = Color.white;
	}
	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene ("Intro");
		}
		// Slugs move only in the Playing state, never during drawing turns.
		if (gameState == GameState.Playing) {
			foreach(Player p in players) {
				p.PlayerUpdate();
			}
		}
	}

	/// <summary>
	/// The loop index serves as both id and colour index, so allColors must hold at least num
	/// colours. playerColor is set before CreatePlayer, because CreatePlayer passes it on to the
	/// slug.
	/// </summary>
	public void CreatePlayers (int num) {
		players = new List<Player>();
		for (int i = 0; i < num; i++) {
			// Creation of player triangle
			Player p = Instantiate(Resources.Load("Player") as GameObject, LevelManager.Instance.playerTransform).GetComponent<Player>();
			p.name = "Player " + i;
			p.playerColor = GameManager.Instance.allColors[i];
			p.CreatePlayer(i, LevelManager.Instance.gameTransform);
			players.Add(p);
		}
	}
}
