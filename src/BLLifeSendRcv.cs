/*
 * On click, sends or confirms lives through the BLLobbyInit on the object named Init, chosen by
 * the shared isSend flag.
 */
using UnityEngine;

public class BLLifeSendRcv : MonoBehaviour
{
	
	void OnClick()
	{
		if(BLDataShare.Instance.isSend) {
			GameObject.Find("Init").GetComponent<BLLobbyInit>().sendLife();
		}else{
			GameObject.Find("Init").GetComponent<BLLobbyInit>().confirmLife();
		}

	}
}
