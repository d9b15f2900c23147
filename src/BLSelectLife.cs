/*
 * Toggles this row's checkbox and adds or removes this row's uid, read from the GameObject name,
 * in the send or receive list chosen by isSend, then rebuilds that list's JSON. uint.Parse throws
 * if the name is not a number.
 */
using UnityEngine;

public class BLSelectLife : MonoBehaviour {
	
	void OnClick(){
		UICheckbox checkbox = GetComponentInChildren<UICheckbox>();
		checkbox.isChecked = !checkbox.isChecked;
		uint uid = uint.Parse(this.name);
		if(BLDataShare.Instance.isSend){
			if(checkbox.isChecked){
				BLDataShare.Instance.sendList.Add(uid);
			}else{
				BLDataShare.Instance.sendList.Remove(uid);
			}
			BLDataShare.Instance.sendJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.sendList);
		}else{
			if(checkbox.isChecked){
				BLDataShare.Instance.rcvList.Add(uid);
			}else{
				BLDataShare.Instance.rcvList.Remove(uid);
			}
			BLDataShare.Instance.rcvJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.rcvList);
		}
	}
}
