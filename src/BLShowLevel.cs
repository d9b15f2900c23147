/*
 * Opens the level view and closes the stage view, but only when the selected stage is unlocked.
 */
using UnityEngine;

public class BLShowLevel : MonoBehaviour {

	void OnClick(){
		bool isUnlock = BLUtility.isSceneUnlocked(BLDataShare.Instance.tempStageIndex);
		if(isUnlock){
			BLUtility.showLevelView();
			NGUITools.Destroy(GameObject.FindGameObjectWithTag("stageViewTag"));
		}
	}
}
