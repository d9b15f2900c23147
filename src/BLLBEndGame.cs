using UnityEngine;

public class BLLBEndGame : MonoBehaviour
{
	BLSceneInit sceneInit;

	// Use this for initialization
	void Start()
	{
		// Resolved once at start. The click handler assumes an object at the root named SceneInit
		// with a BLSceneInit on it.
		sceneInit = GameObject.Find("/SceneInit").GetComponent<BLSceneInit>();
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}
	
	void OnClick()
	{
		BLUtility.subLife(1);
		BLDataShare.Instance.sceneName = "Lobby";
		Application.LoadLevel("Loading");
		BLDataShare.Instance.shouldPopLevelView = true;
		if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0)
			DDAD.showAD(false);
		sceneInit.UnloadResources();
	}
}
