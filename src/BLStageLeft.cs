using UnityEngine;

public class BLStageLeft : MonoBehaviour {

	void OnClick(){
		// Adding the stage count keeps the value from going negative: 0 goes to 2, 2 goes to 1.
		BLDataShare.Instance.tempStageIndex = (BLDataShare.Instance.tempStageIndex + BLConstants.bigLevelAmount - 1) % BLConstants.bigLevelAmount;
		if(BLUtility.isSceneUnlocked(BLDataShare.Instance.tempStageIndex)){
			// Browsing onto a locked stage shows it but leaves the saved stage as it was.
			BLUtility.setCurrentStage(BLDataShare.Instance.tempStageIndex);
		}
		GameObject stageView = GameObject.FindGameObjectWithTag("stageViewTag");
		stageView.GetComponent<BLStageInit>().setInfo();
	}
}
