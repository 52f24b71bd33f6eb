using UnityEngine;

using UnityEngine.UI;

public class TimerText : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void setTimeLeft(float timeLeft)
	{
		// Splits seconds into minutes and seconds. Example: 125.7 gives 02:05.
		int s = (int)(timeLeft%60);
		int m = (int)(( timeLeft-s)/60);
		this.GetComponent<Text>().text = m.ToString("00")+":"+s.ToString("00");
	}
}
