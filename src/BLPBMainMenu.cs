/*
 * On click, closes the view two levels up, sends the player to the Lobby through the Loading
 * scene, charges one life and unloads scene resources.
 */
using UnityEngine;

public class BLPBMainMenu : MonoBehaviour {
	
	private BLSceneInit sceneInit;
	
	// Use this for initialization
	void Start () {
		sceneInit = GameObject.Find("/SceneInit").GetComponent<BLSceneInit>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	void OnClick() {
		Destroy(transform.parent.parent.gameObject);
		
		BLDataShare.Instance.sceneName = "Lobby";
		Application.LoadLevel("Loading");
		
		// Time scale is reset because the pause button sets it near zero.
		Time.timeScale = 1.0f;
		
		if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0) {
			DDAD.showAD(false);
		}
		
		BLUtility.subLife(1);
		
		sceneInit.UnloadResources();
	}
	
}
