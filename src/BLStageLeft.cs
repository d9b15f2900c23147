using UnityEngine;

public class BLStageLeft : MonoBehaviour {

	void OnClick(){
		// Adding 3 keeps the value from going negative: 0 goes to 2, 2 goes to 1. This assumes
		// exactly three stages.
		BLDataShare.Instance.tempStageIndex = (BLDataShare.Instance.tempStageIndex + 3 - 1) % 3;
		if(BLUtility.isSceneUnlocked(BLDataShare.Instance.tempStageIndex)){
			// Browsing onto a locked stage shows it but leaves the saved stage as it was.
			BLUtility.setCurrentStage(BLDataShare.Instance.tempStageIndex);
		}
		GameObject stageView = GameObject.FindGameObjectWithTag("stageViewTag");
		stageView.GetComponent<BLStageInit>().setInfo();
	}
}
