/*
 * Opens the life list popup only when there is something to send or receive. It adds the suffix to
 * the close-button sprites and clears both pick lists and their JSON. It then fills the view for
 * one side.
 */
using UnityEngine;

public class BLShowLifeScroll : MonoBehaviour {

    public GameObject prefabLifeScroll;

	void OnClick(){
		if(BLDataShare.Instance.sendExist || BLDataShare.Instance.rcvExist){
			GameObject prefabInst = (GameObject)Instantiate(prefabLifeScroll);
			prefabInst.transform.parent = GameObject.Find("Panel").transform;            
			prefabInst.transform.localScale = new Vector3(1f, 1f, 1f); 
			prefabInst.transform.localPosition = new Vector3(0, 0, -2);
			prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite = prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite + BLDataShare.Instance.suffix;
			prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite = prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite + BLDataShare.Instance.suffix;
			prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite = prefabInst.transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite + BLDataShare.Instance.suffix;
			prefabInst.transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName = prefabInst.transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName + BLDataShare.Instance.suffix;
			prefabInst.transform.Find("closeButton2").GetComponentInChildren<UISprite>().MakePixelPerfect();
			// Clearing here keeps picks from an earlier popup from being sent again with the new
			// list.
			BLDataShare.Instance.sendList.Clear();
			BLDataShare.Instance.rcvList.Clear();
			BLDataShare.Instance.sendJsonStr = string.Empty;
			BLDataShare.Instance.rcvJsonStr = string.Empty;
			// When both sides have entries the send side is shown first; isSend tells the select
			// scripts which list to edit.
			if(BLDataShare.Instance.sendExist){
				BLDataShare.Instance.isSend = true;
				prefabInst.GetComponent<BLLifeScrollViewInit>().Init(BLDataShare.Instance.sendLives, true);
			}else if(BLDataShare.Instance.rcvExist){
				BLDataShare.Instance.isSend = false;
				prefabInst.GetComponent<BLLifeScrollViewInit>().Init(BLDataShare.Instance.rcvLives, false);
			}	
		}
	}
}
