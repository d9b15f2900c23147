/*
 * On click creates the assigned prefabLife under Panel at unit scale and z of -2, in front of the
 * scene.
 */
using UnityEngine;

public class BLShowLife : MonoBehaviour {
	
    public GameObject prefabLife;
	
	void Start(){
		
	}
	
	void Update () {

	}
	
	void OnClick(){
		GameObject prefabInst = (GameObject)Instantiate(prefabLife);
		prefabInst.transform.parent = GameObject.Find("Panel").transform;            
		prefabInst.transform.localScale = new Vector3(1f, 1f, 1f); 
		prefabInst.transform.localPosition = new Vector3(0, 0, -2); 
	}
}
