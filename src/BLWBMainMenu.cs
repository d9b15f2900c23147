/*
 * Returns from the win board to the lobby. It destroys the board three parents up, sets Lobby as
 * the target, loads the Loading scene, shows an ad unless PREFS_NO_AD is nonzero and unloads the
 * scene's resources.
 */
using UnityEngine;

public class BLWBMainMenu : MonoBehaviour {
		
	private BLSceneInit sceneInit;
	// Use this for initialization
	void Start () {
		// Cached in Start for OnClick to use.
		sceneInit = GameObject.Find("/SceneInit").GetComponent <BLSceneInit>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		Destroy(transform.parent.parent.parent.gameObject);
		BLDataShare.Instance.sceneName = "Lobby";
		Application.LoadLevel("Loading");
		
		if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
			DDAD.showAD(false);
		}
		
		sceneInit.UnloadResources();		
	}
}
