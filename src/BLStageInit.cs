/*
 * Stage picker view. Start adds the suffix to the title and close-button sprites and seeds the
 * browsed index from the saved current stage. It then draws that stage. The arrow scripts change
 * tempStageIndex and call setInfo again to redraw.
 */
using UnityEngine;

public class BLStageInit : MonoBehaviour {
    void Start(){
		GameObject title = this.transform.Find("title").gameObject;
		title.GetComponent<UISprite>().spriteName = title.GetComponent<UISprite>().spriteName + BLDataShare.Instance.suffix;
		title.GetComponent<UISprite>().MakePixelPerfect();
		GameObject closeButton = this.transform.Find("closeButton2").gameObject;
		closeButton.GetComponent<UIImageButton>().normalSprite = closeButton.GetComponent<UIImageButton>().normalSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponent<UIImageButton>().hoverSprite = closeButton.GetComponent<UIImageButton>().hoverSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponent<UIImageButton>().pressedSprite = closeButton.GetComponent<UIImageButton>().pressedSprite + BLDataShare.Instance.suffix;
		closeButton.GetComponentInChildren<UISprite>().spriteName = closeButton.GetComponentInChildren<UISprite>().spriteName + BLDataShare.Instance.suffix;
		closeButton.GetComponentInChildren<UISprite>().MakePixelPerfect();
		BLDataShare.Instance.tempStageIndex = BLUtility.getCurrentStage();
		setInfo();
    }
	
	/// <summary>
	/// Draws whatever stage tempStageIndex holds, so callers set the index before calling this.
	/// </summary>
	public void setInfo(){
		int idx = BLDataShare.Instance.tempStageIndex;
		GameObject stageNo = this.transform.Find("stageNo").gameObject;
		// Sprite names are 1-based, so index 0 shows the sprite named "1" and, when unlocked,
		// button sprites stage1 and stage1s for pressed.
		stageNo.GetComponent<UISprite>().spriteName = (idx + 1).ToString();
		GameObject stageButton = this.transform.Find("stageButton").gameObject;
		bool isUnlock = BLUtility.isSceneUnlocked(idx);
		if(isUnlock){
			stageButton.GetComponent<UIImageButton>().normalSprite = "stage" + (idx + 1).ToString();
			stageButton.GetComponent<UIImageButton>().hoverSprite = "stage" + (idx + 1).ToString();
			stageButton.GetComponent<UIImageButton>().pressedSprite = "stage" + (idx + 1).ToString() + "s";
			stageButton.GetComponentInChildren<UISprite>().spriteName = "stage" + (idx + 1).ToString();
		}else{
			// Every locked stage shares the same lock sprites, whatever its index.
			stageButton.GetComponent<UIImageButton>().normalSprite = "stage_lock1";
			stageButton.GetComponent<UIImageButton>().hoverSprite = "stage_lock1";
			stageButton.GetComponent<UIImageButton>().pressedSprite = "stage_lock1s";
			stageButton.GetComponentInChildren<UISprite>().spriteName = "stage_lock1";
		}
	}
}
