/*
 * Play-button handler. If the ready view is showing ranks, the click only switches that view back.
 * Otherwise it destroys the ready view and, with no lives, opens a lives popup. With lives, it
 * restarts the level in game or loads the current stage through the Loading scene.
 */
using UnityEngine;

public class BLLoadGame : MonoBehaviour 
{
	public GameObject prefabLife;
	
	void OnClick()
	{
		if(BLDataShare.Instance.isShowRank){
			BLDataShare.Instance.isShowRank = false;
			GameObject.FindGameObjectWithTag("readyViewTag").GetComponent<BLReadyInit>().changeView();			
			return;
		}
		
		// The ready view is destroyed before the life check, so the no-lives path also closes it.
		NGUITools.Destroy(GameObject.FindGameObjectWithTag("readyViewTag"));
		
		int number = PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER");
		
		if(number <= 0) {
			if(BLDataShare.Instance.IsPlayingGame) {
				BLUtility.showLifeInGame();
				
			}else {
				// Outside a game the lives popup is a new prefab placed under the object named
				// Panel.
				GameObject lifeGO = Instantiate(prefabLife) as GameObject;
				lifeGO.transform.parent = GameObject.Find("Panel").transform;
				lifeGO.transform.localScale = new Vector3(1, 1, 1);
				lifeGO.transform.localPosition = new Vector3(0, 0, -2);
			}
			return;
		}
		
		if(BLDataShare.Instance.IsPlayingGame) {
			BLJudgment judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
			judgment.ResetCurrentLevel();
		}else {
			if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
				DDAD.showAD(false);
			}
			
			int currentStage = BLUtility.getCurrentStage();
			// Only stages 0 to 2 map to scenes; other values do nothing after the ad call.
			if(currentStage >= 0 && currentStage <= 2)
			{
				BLDataShare.Instance.sceneName = "scene" + currentStage;
				Application.LoadLevel("Loading");
			}
		}
	}
}
