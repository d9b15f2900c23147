/*
 * Closes the ready view. During a game it also returns to the lobby through the Loading scene,
 * flags the level view to open there and unloads the scene's resources.
 */
using UnityEngine;

public class BLCloseReady : MonoBehaviour {
	
	void OnClick () {
		// GetInt returns 0 for a missing key, so the ad shows unless PREFS_NO_AD holds a nonzero
		// value.
		if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0){
			DDAD.showAD(false);
		}
		NGUITools.Destroy(GameObject.FindGameObjectWithTag("readyViewTag"));
		if(BLDataShare.Instance.IsPlayingGame) {
			BLDataShare.Instance.sceneName = "Lobby";
			Application.LoadLevel("Loading");
			BLDataShare.Instance.shouldPopLevelView = true;
			BLSceneInit sceneInit = GameObject.Find("/SceneInit").GetComponent<BLSceneInit>();
			sceneInit.UnloadResources();
		}		
	}
}
