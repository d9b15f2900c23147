using UnityEngine;

public class BLCloseLevel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnClick () {
		NGUITools.Destroy(GameObject.FindGameObjectWithTag("levelViewTag"));
	}
}
