/*
 * Replays the finished level. It skips the guide, closes the win board, records the same stage and
 * level as current, and opens a new ready view under Panel.
 */
using UnityEngine;

public class BLWBReplay : MonoBehaviour {
	
	private BLJudgment judgment;
	// Use this for initialization
	void Start () {
		judgment = GameObject.Find("/Judgment").GetComponent <BLJudgment>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnClick () {
		// Set before the new ready view opens, so the replay skips the guide.
		judgment.isSkipGuide = true;
		Destroy(transform.parent.parent.parent.gameObject);
		BLUtility.setCurrentStage(judgment.level.bigLevel);
		BLUtility.setCurrentLevel(judgment.level.bigLevel, judgment.level.littleLevel);
		GameObject readyView = (GameObject)Instantiate(judgment.prefabReadyView);
		readyView.transform.parent = GameObject.Find("Panel").transform;
		readyView.transform.localScale = new Vector3(1,1,1);
		readyView.transform.localPosition = new Vector3(0,0,-2);
	}
}
