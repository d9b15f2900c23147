/*
 * Clicking sets BLJudgment.isSkipGuide; Judgment is looked up by name, not by absolute path.
 */
using UnityEngine;

public class BLSkipGuide : MonoBehaviour {
	private BLJudgment judgment;
	
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("Judgment").GetComponent<BLJudgment>();
	}
	
	void OnClick() {
		judgment.isSkipGuide = true;
	}
}
