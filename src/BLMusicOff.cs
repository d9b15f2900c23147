using UnityEngine;

public class BLMusicOff : MonoBehaviour
{
	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    void OnClick()
    {
        GameObject objSetting = GameObject.FindGameObjectWithTag("settingViewTag");  
        objSetting.GetComponent<BLSettingInit>().setMusicStatus(0);
    }
}
