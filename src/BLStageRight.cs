/*
 * Moves to the next stage and wraps past the last: with 3 stages, 2 goes to 0. It saves the index
 * as the current stage only when that stage is unlocked, then redraws the view.
 */
using UnityEngine;

public class BLStageRight : MonoBehaviour {

	void OnClick(){
		BLDataShare.Instance.tempStageIndex = (BLDataShare.Instance.tempStageIndex + 1) % BLConstants.bigLevelAmount;
		if(BLUtility.isSceneUnlocked(BLDataShare.Instance.tempStageIndex)){
			BLUtility.setCurrentStage(BLDataShare.Instance.tempStageIndex);
		}
		GameObject stageView = GameObject.FindGameObjectWithTag("stageViewTag");
		stageView.GetComponent<BLStageInit>().setInfo();
	}
}
