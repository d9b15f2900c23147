/*
 * Ticks every checkbox tagged lifeCheckboxTag, then rebuilds the active list, send or receive as
 * chosen by isSend, from every friend in the matching reply, replacing any earlier picks, and
 * stores its JSON.
 */
using UnityEngine;

public class BLSelectLives : MonoBehaviour {

	void OnClick(){
		GameObject[] gos = GameObject.FindGameObjectsWithTag("lifeCheckboxTag");
		foreach (GameObject go in gos) 
		{ 
			UICheckbox checkbox = go.GetComponent<UICheckbox>();
			checkbox.isChecked = true;
		}
		if(BLDataShare.Instance.isSend){
			BLDataShare.Instance.sendList.Clear();
			// friends is left null by the parser when the server sends no friends; the list then
			// stays empty.
			for (int i = 0; BLDataShare.Instance.sendLives.friends != null && i < BLDataShare.Instance.sendLives.friends.Length; i++) {
				BLDataShare.Instance.sendList.Add(BLDataShare.Instance.sendLives.friends[i].uid);
			}
			BLDataShare.Instance.sendJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.sendList);
		}else{
			BLDataShare.Instance.rcvList.Clear();
			for (int i = 0; BLDataShare.Instance.rcvLives.friends != null && i < BLDataShare.Instance.rcvLives.friends.Length; i++) {
				BLDataShare.Instance.rcvList.Add(BLDataShare.Instance.rcvLives.friends[i].uid);
			}
			BLDataShare.Instance.rcvJsonStr = BLUtility.convertListToJson(BLDataShare.Instance.rcvList);
		}
	}

	/// <summary>
	/// Gives other scripts a public entry that does exactly what a click does.
	/// </summary>
	public void selectAll(){
		OnClick();
	}
}
