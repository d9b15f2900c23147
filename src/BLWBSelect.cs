/*
 * Goes back to the lobby with the level view flagged to open. It closes the win board, shows an ad
 * unless PREFS_NO_AD is nonzero and unloads the scene's resources.
 */
using UnityEngine;

public class BLWBSelect : MonoBehaviour {
	
	BLSceneInit sceneInit;
	// Use this for initialization
	void Start () {
		sceneInit = GameObject.Find("/SceneInit").GetComponent <BLSceneInit>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		BLDataShare.Instance.sceneName = "Lobby";
		Application.LoadLevel("Loading");
		Destroy(transform.parent.parent.parent.gameObject);
		BLDataShare.Instance.shouldPopLevelView = true;
		if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
			DDAD.showAD(false);
		}
		sceneInit.UnloadResources();
	}
}
