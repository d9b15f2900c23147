/*
 * On click, restarts the current level with the guide skipped and charges one life, but only when
 * the stored whistle count is above one.
 */
using UnityEngine;

public class BLPBReplay : MonoBehaviour {
	
	private BLJudgment judgment;
	
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	void OnClick() {
		// Counts of 1 or less, including a missing key that PlayerPrefs reads as 0, go to
		// showLifeInGame and leave the level untouched.
		if(PlayerPrefs.GetInt("PREFS_WHISTLE_NUMBER") > 1) {
			
			BLUtility.subLife(1);
			
			judgment.isGamePaused = false;
			judgment.ResetCurrentLevel();
			judgment.isSkipGuide = true;
			
			Destroy(transform.parent.parent.gameObject);
			
			Time.timeScale = 1.0f;
		}
		else {
			BLUtility.showLifeInGame();
		}
	}
}
