using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Arena controller: the level panels, the army signals, the players and the match timer.
/// </summary>
public class ArenaPvcController : MonoBehaviour {

	public static ArenaPvcController instance;

	#region
	public GameObject TextLevel;
	public GameObject PanelLevel;
	public GameObject panelLoading;
	// Index 0 is the player's signal, 1 to 5 the computer armies'.
	public List<GameObject> signals;
	public TimerText timerText;
	#endregion

	public GPlayer currentPlayer;
	public bool initComplete;
	public bool matchEnded;
	public bool enemyFinder;
	public float timeLeft = 300;
	public float speedMultiplier = 1;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		initComplete = PvcLevel.instance.initSpawnComplete;
		// The timer runs from the closing of the level dialog to the end of the match.
		if (PvcLevel.instance.initFinished && !matchEnded) {
			timeLeft = Mathf.Max (0, timeLeft - Time.deltaTime);
			timerText.setTimeLeft (timeLeft);
		}
	}
}
