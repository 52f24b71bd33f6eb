/*
 * Base for single-player levels: Start launches run, a coroutine that drives the level in order.
 * It waits for the session, arena and GolemMaster singletons, lets the subclass spawn, shows the
 * intro panel until it is hidden, polls isLevelFinished, then saves, shows the end panel and
 * returns to the army manager. Subclasses supply spawning, texts and the end test through the
 * virtual methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PvcLevel : MonoBehaviour {

	public bool thingsSpawned;
	public bool initFinished;

	public GameObject initDialog;
	public string dialogTitle;
	public string dialogDescription;

	public static PvcLevel instance;
	public bool levelFinished;
	public bool initSpawnComplete;
	public bool victory;
	public bool failure;

	/// <summary>
	/// Credits per level given to each enemy army, e.g. level 3 gives 3000.
	/// </summary>
	public const int creditsXlevel = 1000;

	public GameObject GPlayerIAPrefab;
	public GameObject GPlayerPrefab;

	private bool initDialogClosed;
	private bool endDialogClosed;

	// Use this for initialization
	void Start () {
		PvcLevel.instance = this;

		StartCoroutine(run());

	}
	/// <summary>
	/// The default spawns nothing and never sets initSpawnComplete, so an override must set it or
	/// run waits forever.
	/// </summary>
	public virtual IEnumerator  spawnObjects()
	{
		yield return null;
	}
	public virtual string getTextLevel()
	{
		return "undefined Level";
	}
	public virtual string getEndTextLevel()
	{
		return "undefined Level";
	}
	public virtual void showInitDialog()
	{
		ArenaPvcController.instance.TextLevel.GetComponent<Text>().text=getTextLevel();
	}
	public virtual void showEndDialog()
	{
		ArenaPvcController.instance.PanelLevel.SetActive(true);
		ArenaPvcController.instance.TextLevel.GetComponent<Text>().text=getEndTextLevel();
	}
	/// <summary>
	/// The default never reports an end, so run polls indefinitely unless a subclass overrides
	/// this.
	/// </summary>
	public virtual bool isLevelFinished()
	{

		return false;
	}
	
	public IEnumerator run()
	{
		yield return null;
		
		ArenaPvcController.instance.panelLoading.SetActive(true);
		bool prerequisites = false;
		while(!prerequisites)
		{
			prerequisites = ApplicationSession.instance != null;
			
			prerequisites = prerequisites && ArenaPvcController.instance != null;

			prerequisites = prerequisites && GolemMaster.instance != null;
			
			yield return new WaitForSeconds(0.3f);
		}
		

		this.StartCoroutine(spawnObjects());
		
		while(!initSpawnComplete)
		{
			yield return null;
		}
		
		
		ArenaPvcController.instance.PanelLevel.SetActive(true);
		
		ArenaPvcController.instance.panelLoading.SetActive(false);
		this.showInitDialog();
		// Other code hiding the panel is the only thing that ends this wait; the same holds after
		// the end dialog.
		while(ArenaPvcController.instance.PanelLevel.activeSelf)
		{
			yield return null;
		}
		initFinished = true;
		while(!this.isLevelFinished())
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		ArenaPvcController.instance.matchEnded = true;
		// The save comes after isLevelFinished returned true, so any bonus it added to the status
		// is saved.
		GolemMaster.instance.SaveGolemMaster();
		this.showEndDialog();
		while(ArenaPvcController.instance.PanelLevel.activeSelf)
		{
			yield return null;
		}
		
		ApplicationSession.instance.ToArmyManager();
		
		
	}
	public void  closeInitDialog()
	{
		this.initDialogClosed = true;
	}


	public void spawnHuman(Vector3 position)
	{

		// Golems are scattered up to 2.5 units from position on x and z, since (0.5 -
		// Random.value) * 5 lies between -2.5 and 2.5.
		float rad = 5;

		List<GameObject> signals = ArenaPvcController.instance.signals;

		GameObject player1 = Object.Instantiate(this.GPlayerPrefab);
		
		ArenaPvcController.instance.currentPlayer = player1.GetComponent<GPlayerHuman>();
		
		
		player1.GetComponent<GPlayerHuman>().GolemGos = new HashSet<GameObject>();
		player1.GetComponent<GPlayerHuman>().initialPosition = position;
		player1.GetComponent<GPlayerHuman>().signal = Object.Instantiate(signals[0]);
		player1.GetComponent<GPlayerHuman>().signal.SetActive(false); 
		
		// The player gets GolemMaster's status, and one golem is created for each entry in its
		// golemStatuses list.
		GolemMaster.Status statutes = player1.GetComponent<GPlayerHuman>().status 
		= GolemMaster.instance.status;
		
		for(int i = 0; i<statutes.golemStatuses.Count;i++)
		{
			
			GameObject golem = Object.Instantiate(ApplicationSession.instance.golemPrefab);
			Golem.Status golem_status = statutes.golemStatuses[i];
			golem.GetComponent<Golem>().SetStatus(golem_status);
			golem.transform.localPosition = new Vector3((0.5f-Random.value)*rad ,0 , (0.5f-Random.value)*rad)
				+player1.GetComponent<GPlayerHuman>().initialPosition;
			
			
			golem.transform.localRotation = Quaternion.LookRotation(
				new Vector3(0.5f-Random.value, 0, 0.5f-Random.value),
				Vector3.up
				);
			
			
			golem.transform.localScale = Vector3.one * 0.2f;
			
			player1.GetComponent<GPlayerHuman>().GolemGos.Add(golem);
			// Each golem gets its own child marker from signals[0], the same prefab as the
			// player's marker, scaled to 0.3 of the golem.
			GameObject signal2 = Object.Instantiate(signals[0]);
			signal2.transform.SetParent(golem.transform);
			signal2.transform.localScale = Vector3.one * 0.3f;
			signal2.transform.localPosition = Vector3.zero;
			golem.GetComponent<Golem>().signal = signal2;
			golem.GetComponent<Golem>().gPlayer = ArenaPvcController.instance.currentPlayer;
			
			
			
			
			
		}

	}
}
