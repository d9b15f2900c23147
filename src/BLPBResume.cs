using UnityEngine;

public class BLPBResume : MonoBehaviour {
	private BLJudgment judgment;
	
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	/// <summary>
	/// Clears the pause flag, removes the pause view two levels up, and restores normal time.
	/// </summary>
	void OnClick() {
		judgment.isGamePaused = false;
		Destroy(transform.parent.parent.gameObject);
		
		Time.timeScale = 1.0f;
	}
}
