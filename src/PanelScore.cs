/*
 * Shows the score and credits from GolemMaster's status, easing the shown numbers toward the real
 * ones instead of jumping. Nothing runs until GolemMaster and its status exist, and the first such
 * frame copies both values so they start without animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelScore : MonoBehaviour {

	#region 
	public Text txtScore;
	public Text txtCredits;
	public GameObject panelNoMoney;

	#endregion


	public float _score = 0;
	public float _credits = 0;
	private bool initialized = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(GolemMaster.instance == null || GolemMaster.instance.status == null)
		{
			return;
		}

		if(!initialized)
		{
			initialized = true;
			_credits = GolemMaster.instance.status.credits;
			_score = GolemMaster.instance.status.score;
		}

	
		// Each frame closes one thirteenth of the gap and snaps once within 10; e.g. credits going
		// from 0 to 1300 show 100 after the first frame.
		if(Mathf.Abs(_credits - GolemMaster.instance.status.credits) < 10.0f)
		{
			_credits = GolemMaster.instance.status.credits;
		}
		else
		{
			_credits += (GolemMaster.instance.status.credits - _credits)/13.0f;
		}

		if(Mathf.Abs(_score - GolemMaster.instance.status.score) < 10.0f)
		{
			_score = GolemMaster.instance.status.score;

		}
		else
		{
			_score += (GolemMaster.instance.status.score - _score)/13.0f;
		}
	
		if(GolemMaster.instance != null && !GolemMaster.instance.loading)
		{
			this.txtScore.text = "Score:  "+Mathf.FloorToInt(_score).ToString("##,##0   ");
			this.txtCredits.text = "Credits:  "+Mathf.FloorToInt(_credits).ToString("##,##0   ");
		}


	}
}
