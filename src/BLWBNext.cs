/*
 * Advances from the win board to the next level. With special levels enabled (PREFS_SPECIAL_ENABLE
 * nonzero) it steps one level, or two if the next one is locked. With them disabled it always
 * steps two, passing over the odd levels that BLWinUpdate labels with S. After the last level of a
 * stage it returns to the lobby instead, moving the current stage on when bigLevel is below 2.
 * Otherwise it replaces judgment.level and opens a fresh ready view.
 */
using UnityEngine;

public class BLWBNext : MonoBehaviour {
	
	private BLJudgment judgment;
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent <BLJudgment>();
	}
	
	void OnClick () {
		bool isShowReadyView = true;
		bool isSpecialEnable = true;
		if (PlayerPrefs.GetInt("PREFS_SPECIAL_ENABLE") == 0){
			isSpecialEnable = false;
		}
		else{
			isSpecialEnable = true;
		}
		if (isSpecialEnable){
			// 29 is the last littleLevel here; 28 plays that role below, where levels advance by
			// two.
			if (judgment.level.littleLevel == 29){
				Destroy(transform.parent.parent.parent.gameObject);
				BLDataShare.Instance.sceneName = "Lobby";
				Application.LoadLevel("Loading");
				BLDataShare.Instance.shouldPopLevelView = true;
				if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
					DDAD.showAD(false);
				}
				if(judgment.level.bigLevel < 2){
					BLUtility.setCurrentStage(judgment.level.bigLevel + 1);
				    BLUtility.setCurrentLevel(judgment.level.bigLevel + 1, 0);
				}
				// The lobby path opens no ready view.
				isShowReadyView = false;
			}else{
				int bigLevel = judgment.level.bigLevel;
				int littleLevel = judgment.level.littleLevel + 1;
				if (!BLUtility.isLevelUnlocked(bigLevel, littleLevel)){
					// Example: after level 3 it tries 4, and if 4 is locked it goes to 5.
					littleLevel = judgment.level.littleLevel + 2;
				}
				// Levels are stored flat, at index bigLevel times littleLevelAmount plus
				// littleLevel.
				BLLevel level = BLUtility.levels[bigLevel * BLConstants.littleLevelAmount + littleLevel];
				level.bigLevel = bigLevel;
				level.littleLevel = littleLevel;
				judgment.level = level;
				Destroy(transform.parent.parent.parent.gameObject);
			}
		}
		else{
			if (judgment.level.littleLevel == 28){
				Destroy(transform.parent.parent.parent.gameObject);
				BLDataShare.Instance.sceneName = "Lobby";
				Application.LoadLevel("Loading");
				BLDataShare.Instance.shouldPopLevelView = true;
				if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
					DDAD.showAD(false);
				}
				if(judgment.level.bigLevel < 2){
					BLUtility.setCurrentStage(judgment.level.bigLevel + 1);
				    BLUtility.setCurrentLevel(judgment.level.bigLevel + 1, 0);
				}
				isShowReadyView = false;
			}else{
				BLLevel level = BLUtility.levels[judgment.level.bigLevel * BLConstants.littleLevelAmount + judgment.level.littleLevel + 2];
				level.bigLevel = judgment.level.bigLevel;
				level.littleLevel = judgment.level.littleLevel + 2;
				judgment.level = level;
				Destroy(transform.parent.parent.parent.gameObject);
			}
		}
		if (isShowReadyView){
			BLUtility.setCurrentStage(judgment.level.bigLevel);
		    BLUtility.setCurrentLevel(judgment.level.bigLevel, judgment.level.littleLevel);
			// The ready view is parented under Panel with unit scale at z -2.
			GameObject readyView = (GameObject)Instantiate(judgment.prefabReadyView);
			readyView.transform.parent = GameObject.Find("Panel").transform;
			readyView.transform.localScale = new Vector3(1,1,1);
			readyView.transform.localPosition = new Vector3(0,0,-2);
		}
	}
}
