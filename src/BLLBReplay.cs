/*
 * Restarts the current level from an in-game popup when clicked, spending one life and spawning a
 * fresh ready view, or showing the life prompt instead.
 */
using UnityEngine;

public class BLLBReplay : MonoBehaviour
{
	BLJudgment judgment;

	// Use this for initialization
	void Start()
	{
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnClick()
	{
		// Needs more than one whistle in prefs; with one or none, the replay is refused.
		if(PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER") > 1){
			BLUtility.subLife(1);
			judgment.isGamePaused = false;
			judgment.isSkipGuide = true;
			// Removes the popup root, three levels above this button.
			Destroy (transform.parent.parent.parent.gameObject);
			BLUtility.setCurrentStage(judgment.level.bigLevel);
			BLUtility.setCurrentLevel(judgment.level.bigLevel,judgment.level.littleLevel);
			GameObject readyView = Instantiate(judgment.prefabReadyView) as GameObject;
			readyView.transform.parent = GameObject.Find("Panel").transform;
			readyView.transform.localScale = new Vector3(1f,1f,1f);
			readyView.transform.localPosition = new Vector3(0f,0f,-2f);
		}else{
			BLUtility.showLifeInGame();
		}
	}
}
