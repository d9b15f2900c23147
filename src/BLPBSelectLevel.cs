/*
 * Same exit path as the main-menu button: close the view, load the Lobby through Loading, charge
 * one life and unload resources.
 */
using UnityEngine;

public class BLPBSelectLevel : MonoBehaviour {
	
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
		
		Time.timeScale = 1.0f;
		
		// Flags the shared data so the level view can be opened once the lobby is loaded.
		BLDataShare.Instance.shouldPopLevelView = true;
		
		if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0) {
			DDAD.showAD(false);
		}
				
		BLUtility.subLife(1);
		
		sceneInit.UnloadResources();
	}
	
}
