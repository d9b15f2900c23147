using UnityEngine;

public class BLCloseStage : MonoBehaviour {
	
	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		NGUITools.Destroy(GameObject.FindGameObjectWithTag("stageViewTag"));
	}
}
