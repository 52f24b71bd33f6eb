/*
 * A level where the player must destroy every enemy golem: the player's army is placed at the
 * origin, then three AI armies whose budget grows with pvcLevel. isLevelFinished ends the level on
 * timeout, when every golem left belongs to the player, or when the player has none, and stores
 * the matching text for getEndTextLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class PvcLevelKillThemAll : PvcLevel {

	public string endTextLevel;

	public override IEnumerator spawnObjects()
	{
		
		this.spawnHuman(Vector3.zero);
		
		int enemiesCount = 3;
		
		
		yield return new WaitForSeconds(0.1f);
		
		
		for(int i = 0; i<enemiesCount; i++)
		{
			
			Vector3 spawnPosition = Vector3.zero;
			
			// Starting at the origin makes the test fail at once, so at least one spot is drawn;
			// spots are redrawn until 10 to 20 units from the origin, counting the fixed height of
			// 1.
			while
				(
					Vector3.Distance(spawnPosition, Vector3.zero) < 10
					||
					Vector3.Distance(spawnPosition, Vector3.zero) > 20
					)
			{
				
				spawnPosition = FindRandomSpot();
			}			
			// Marker indexes 1, 2 and 3 for the three enemies, never 0, which spawnHuman uses;
			// signals needs at least four entries.
			this.spawnEnemy(spawnPosition,i%5+1);
			
			yield return new WaitForSeconds(0.1f);
			
		}
		
		// run in PvcLevel waits for this flag before showing the intro panel.
		initSpawnComplete = true;
		
	}
	public override string getTextLevel()
	{


		// pvcLevel is padded to three digits, so level 7 shows as 007.
		return "Level : " +GolemMaster.instance.status.pvcLevel.ToString("000")+
					"\nLevel Type: 'Kill Them All'\n\n"+
					"Your mission is to destroy all the golems\nin 5 minutes\n\n";
	}
	public override bool isLevelFinished ()
	{

		bool iwon = false;
		bool iamdead=false;
		Golem[] allGolems = FindObjectsOfType<Golem>();
		// Timeout is tested first, so it ends the level even if the player has just won or lost.
		if(ArenaPvcController.instance.timeLeft<=0)
		{
			endTextLevel = "Time out.\n Sorry :(";
			return true;
		}

		//io ho vinto?
		iwon = true;

		foreach(Golem fg in allGolems)
		{
			if(fg.gPlayer != ArenaPvcController.instance.currentPlayer)
			{
				iwon=false;

				break;
			}
		}
		// With no golems at all both flags are true, which counts as a defeat: the win branch is
		// skipped and the defeat text is set.
		iamdead = ArenaPvcController.instance.currentPlayer.GolemGos.Count == 0;

		if(iwon && !iamdead)
		{
			// The level counter goes up on a win, and the bonus given uses the new level. Example:
			// going from 4 to 5 gives 150 credits.
			GolemMaster.instance.status.pvcLevel++;
			GolemMaster.instance.status.credits += GolemMaster.instance.status.pvcLevel*30;
			endTextLevel = "Congrats! \nYou Won. \n Bonus: "+(GolemMaster.instance.status.pvcLevel*30).ToString("#,###")+" credits";

		}
		// A defeat does not level up.
		if(iamdead)
		{
			endTextLevel = "You have been defeated.\n Sorry :(";
		}
		return iwon || iamdead;

	}
	public override string getEndTextLevel()
	{
		return endTextLevel;
	}
	private static Vector3 FindRandomSpot()
	{
		Vector3 spot = new Vector3();
		
		spot.y = 1f; // do not change height
		
		spot.x = (0.5f-Random.value)*50;
		spot.z = (0.5f-Random.value)*50;
		
		
		return spot;
	}
	public void spawnEnemy(Vector3 position, int colorIdx)
	{
		float rad = 5;		
		
		List<GameObject> signals = ArenaPvcController.instance.signals;
		
		GameObject GS = Object.Instantiate(signals[colorIdx]);
		
		int level = GolemMaster.instance.status.pvcLevel;
		
		// Enemy budget is pvcLevel times creditsXlevel, e.g. level 2 gives 2000 credits to each
		// enemy army.
		int nCrediti = level*creditsXlevel;


		GameObject iaPlayer = Object.Instantiate(this.GPlayerIAPrefab);
		
		
		iaPlayer.GetComponent<GPlayerIA>().GolemGos = new HashSet<GameObject>();
		iaPlayer.GetComponent<GPlayerIA>().initialPosition = position;
		
		GolemMaster.Status whatYouCanBuy = GolemMaster.Status.getDefaultStatus();
		whatYouCanBuy.credits = nCrediti;
		iaPlayer.GetComponent<GPlayerIA>().status = whatYouCanBuy;
		
		iaPlayer.GetComponent<GPlayerIA>().signal = GS;
		GS.SetActive(false);

		// Army size comes from the default status's golem list; each golem is then passed to
		// rollGolem with the budget and replaced by what it returns.
		for(int i = 0; i<whatYouCanBuy.golemStatuses.Count;i++)
		{
			
			GameObject golem = Object.Instantiate(ApplicationSession.instance.golemPrefab);
			Golem.Status golem_status = whatYouCanBuy.golemStatuses[i];
			golem.GetComponent<Golem>().SetStatus(golem_status);
			golem.transform.localPosition = new Vector3((0.5f-Random.value)*rad ,0 , (0.5f-Random.value)*rad)
									+iaPlayer.GetComponent<GPlayerIA>().initialPosition;


			golem.transform.localRotation = Quaternion.LookRotation(
										new Vector3(0.5f-Random.value, 0, 0.5f-Random.value),
										Vector3.up
									);
			
				
			golem.transform.localScale = Vector3.one * 0.2f;
			
			golem = ApplicationSession.instance.rollGolem(golem,false,nCrediti);

			iaPlayer.GetComponent<GPlayerIA>().GolemGos.Add(golem);
			
			GameObject signal2 = Object.Instantiate(signals[colorIdx]);
			
			signal2.transform.SetParent(golem.transform);
			
			
			signal2.transform.localScale = Vector3.one * 0.3f;
			signal2.transform.localPosition = Vector3.zero;
			golem.GetComponent<Golem>().signal = signal2;
			golem.GetComponent<Golem>().gPlayer = iaPlayer.GetComponent<GPlayerIA>();
			
		}
	}
}
