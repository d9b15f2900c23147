/*
 * On click creates the assigned prefabSetting under Panel at unit scale and z of -2.
 */
using UnityEngine;

public class BLShowSetting : MonoBehaviour {
	
    public GameObject prefabSetting;
	
	void Start(){
		
	}
	
	void Update () {

	}
	
	void OnClick(){
		GameObject prefabInst = (GameObject)Instantiate(prefabSetting);
		prefabInst.transform.parent = GameObject.Find("Panel").transform;            
		prefabInst.transform.localScale = new Vector3(1f, 1f, 1f); 
		prefabInst.transform.localPosition = new Vector3(0, 0, -2); 
	}
}
