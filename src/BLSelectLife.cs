using UnityEngine;

public class BLSelectLife : MonoBehaviour {
	
	void OnClick(){
		UICheckbox checkbox = GetComponentInChildren<UICheckbox>();
		checkbox.isChecked = !checkbox.isChecked;
		// The object's name must be the friend's uid as unsigned digits, or uint.Parse throws
		// before any list changes.
		uint name = uint.Parse(this.name);
		// isSend picks which list the tick edits; the JSON string is rebuilt after every change so
		// it always matches that list.
		if(BLDataShare.Instance.isSend){
			if(checkbox.isChecked){
				BLDataShare.Instance.sendList.Add(name);
			}else{
				BLDataShare.Instance.sendList.Remove(name);
			}
			BLDataShare.Instance.sendJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.sendList);
		}else{
			if(checkbox.isChecked){
				BLDataShare.Instance.rcvList.Add(name);
			}else{
				BLDataShare.Instance.rcvList.Remove(name);
			}
			BLDataShare.Instance.rcvJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.rcvList);
		}
	}
}
