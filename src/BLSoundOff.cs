/*
 * Turns sound off through the open settings view, which must exist with the settingViewTag tag.
 */
using UnityEngine;

public class BLSoundOff : MonoBehaviour {

    void Start () {

    }
	
    void Update () {

    }

    void OnClick(){
        GameObject setting = GameObject.FindGameObjectWithTag("settingViewTag");
		setting.GetComponent<BLSettingInit>().setSoundStatus(0);
    }
}
