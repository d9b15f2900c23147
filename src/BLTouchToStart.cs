/*
 * On click, restores normal time, destroys its parent view and clears the paused flag so play
 * resumes.
 */
using UnityEngine;

public class BLTouchToStart : MonoBehaviour {
	private BLJudgment judgment;
	
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	}
		
	void OnClick() {
		Time.timeScale = 1.0f;
		
		Destroy(transform.parent.gameObject);
		
		judgment.isGamePaused = false;
	}
}
