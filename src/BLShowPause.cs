/*
 * Pause button: on click it marks the game paused, adds the pause prefab under the Panel object
 * and nearly stops time.
 */
using UnityEngine;

public class BLShowPause : MonoBehaviour {
	
	private BLJudgment judgment;
	
	public GameObject prefabPauseView;
	
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick() {
		judgment.isGamePaused = true;
		
		GameObject go = Instantiate(prefabPauseView) as GameObject;
		go.transform.parent = GameObject.Find("Panel").transform;
		go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		go.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
		
		// The scale is near zero rather than zero; the resume, replay, menu and touch-to-start
		// handlers set it back to 1.
		Time.timeScale = 0.000001f;
	}
}
