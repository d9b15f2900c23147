/*
 * Fills in the lose screen once, in Start, from the BLJudgment object: the level label, both
 * scores, three reward buttons and the failure sprite. Each text is written into a UILabel and
 * UISysFontLabel pair, and the level's game mode decides which reward buttons are hidden, moved or
 * scaled. The per-frame Update is empty.
 */
using UnityEngine;

public class BLLoseUpdate : MonoBehaviour {
	/// <summary>
	/// Looked up by absolute path, so a root object named Judgment must exist; all level, mode and
	/// score data comes from it.
	/// </summary>
	private BLJudgment judgment;
	
	private UILabel levelNum;
	private UISysFontLabel levelNum_sys;
	private UILabel currentScore;
	private UILabel highScore;
	private UISysFontLabel currentScore_sys;
	private UISysFontLabel highScore_sys;
	
	/// <summary>
	/// Roots of the three reward buttons; Start hides, moves or halves them according to the game
	/// mode.
	/// </summary>
	private Transform get1_trf;
	private Transform get2_trf;
	private Transform get3_trf;
	private UILabel get1Label;
	private UILabel get2Label;
	private UILabel get3Label;
	private UISysFontLabel get1_sys;
	private UISysFontLabel get2_sys;
	private UISysFontLabel get3_sys;
	
	private UISprite youFailed;
	
	// Use this for initialization
	void Start () {
	
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
	
		string levelNum_str = string.Empty;
		// Even littleLevel values are normal stages and odd ones are S stages, numbered with
		// integer division: bigLevel 0 and littleLevel 2 give (2+2)/2 = 2, "LEVEL 1-2";
		// littleLevel 3 gives (3+1)/2 = 2, "LEVEL 1-S2".
		if(judgment.level.littleLevel % 2 == 0) {
			levelNum_str = "LEVEL " + (judgment.level.bigLevel + 1) + "-" + (judgment.level.littleLevel + 2)/2;
		}
		else {
			levelNum_str = "LEVEL " + (judgment.level.bigLevel + 1) + "-S" + (judgment.level.littleLevel + 1)/2;
		}		
		levelNum = transform.Find("LevelNum").GetComponent<UILabel>();
		levelNum.text = levelNum_str;
		// The NGUI label keeps the string but is disabled, leaving the system-font label below
		// enabled; the score and reward labels follow the same pattern.
		levelNum.enabled = false;
		
		levelNum_sys = transform.Find("LevelNum_Sys").GetComponent<UISysFontLabel>();
		levelNum_sys.Text = levelNum_str;
		levelNum_sys.MakePixelPerfect();
		levelNum_sys.Update();
		
		currentScore = transform.Find("CurrentScore").GetComponent<UILabel>();
		currentScore.text = "" + judgment.currentScore;
		currentScore.enabled = false;
		
		highScore = transform.Find("HighScore").GetComponent<UILabel>();
		highScore.text = "" + judgment.highScore;
		highScore.enabled = false;

		currentScore_sys = transform.Find("CurrentScore_Sys").GetComponent<UISysFontLabel>();
		// Score lines are the localized caption, three spaces, then the number.
		currentScore_sys.Text = Localization.instance.Get("YOUR SCORE") + "   " + judgment.currentScore;
		currentScore_sys.MakePixelPerfect();
		currentScore_sys.Update();
		
		highScore_sys = transform.Find("HighScore_Sys").GetComponent<UISysFontLabel>();
		highScore_sys.Text = Localization.instance.Get("HIGH SCORE") + "   " + judgment.highScore;
		highScore_sys.MakePixelPerfect();
		highScore_sys.Update();
		
		
		// All three paths must exist under this object; if one is missing, the Find call on it
		// below throws.
		get1_trf = transform.Find("Button/Get1");
		get2_trf = transform.Find("Button/Get2");
		get3_trf = transform.Find("Button/Get3");
		
		get1Label = get1_trf.Find("Get1").GetComponent<UILabel>();
		get2Label = get2_trf.Find("Get2").GetComponent<UILabel>();
		get3Label = get3_trf.Find("Get3").GetComponent<UILabel>();
		
		get1Label.enabled = false;
		get2Label.enabled = false;
		get3Label.enabled = false;
		
		get1_sys = get1_trf.Find("Get1_Sys").GetComponent<UISysFontLabel>();
		// Reward amounts are fixed text: "+5", "+15s" and "+1". The mode switch below keeps Get1
		// only in ball modes, Get2 only in time modes and Get3 only in miss modes.
		get1_sys.Text = "+" + 5;
		get1_sys.MakePixelPerfect();
		get1_sys.Update();
		
		get2_sys = get2_trf.Find("Get2_Sys").GetComponent<UISysFontLabel>();
		get2_sys.Text = "+" + 15 + "s";
		get2_sys.MakePixelPerfect();
		get2_sys.Update();
		
		get3_sys = get3_trf.Find("Get3_Sys").GetComponent<UISysFontLabel>();
		get3_sys.Text = "+" + 1;
		get3_sys.MakePixelPerfect();
		get3_sys.Update();
		
		
		
		// A single remaining button is moved to y = 0 at its original scale; two remaining buttons
		// are stacked at y = 20 and y = -20 with x and y scale halved. A mode that matches no
		// branch leaves the prefab layout as it is.
		if(judgment.level.gameMode == BLGameMode.LimitedTime) {
			get1_trf.gameObject.SetActive(false);
			
			Vector3 position = get2_trf.localPosition;
			position.y = 0;
			get2_trf.localPosition = position;
			
			get3_trf.gameObject.SetActive(false);
		}
		else if(judgment.level.gameMode == BLGameMode.LimitedBall) {
			Vector3 position = get1_trf.localPosition;
			position.y = 0;
			get1_trf.localPosition = position;
			
			get2_trf.gameObject.SetActive(false);
			
			get3_trf.gameObject.SetActive(false);
		}
		else if(judgment.level.gameMode == BLGameMode.LimitedTimeAndBall) {
			Vector3 position1 = get1_trf.localPosition;
			position1.y = 20;
			get1_trf.localPosition = position1;
			Vector3 scale1 = get1_trf.localScale;
			scale1.x = 0.5f;
			scale1.y = 0.5f;
			get1_trf.localScale = scale1;
			
			Vector3 position2 = get2_trf.localPosition;
			position2.y = -20;
			get2_trf.localPosition = position2;
			Vector3 scale2 = get2_trf.localScale;
			scale2.x = 0.5f;
			scale2.y = 0.5f;
			get2_trf.localScale = scale2;
			
			get3_trf.gameObject.SetActive(false);
		}
		else if(judgment.level.gameMode == BLGameMode.LimitedTimeAndMiss) {
			
			get1_trf.gameObject.SetActive(false);
			
			Vector3 position2 = get2_trf.localPosition;
			position2.y = -20;
			get2_trf.localPosition = position2;
			Vector3 scale2 = get2_trf.localScale;
			scale2.x = 0.5f;
			scale2.y = 0.5f;
			get2_trf.localScale = scale2;
			
			Vector3 position3 = get3_trf.localPosition;
			position3.y = 20;			
			get3_trf.localPosition = position3;
			Vector3 scale3 = get3_trf.localScale;
			scale3.x = 0.5f;
			scale3.y = 0.5f;
			get3_trf.localScale = scale3;			
		}
		else if(judgment.level.gameMode == BLGameMode.LimitedBallAndMiss) {
			Vector3 position1 = get1_trf.localPosition;
			position1.y = -20;
			get1_trf.localPosition = position1;
			Vector3 scale1 = get1_trf.localScale;
			scale1.x = 0.5f;
			scale1.y = 0.5f;
			get1_trf.localScale = scale1;
			
			get2_trf.gameObject.SetActive(false);
			
			Vector3 position3 = get3_trf.localPosition;
			position3.y = 20;
			get3_trf.localPosition = position3;
			Vector3 scale3 = get3_trf.localScale;
			scale3.x = 0.5f;
			scale3.y = 0.5f;
			get3_trf.localScale = scale3;		
		}
		
		// Appends the shared suffix to the sprite name set in the scene, which selects a
		// differently named sprite.
		youFailed = transform.Find("SpriteYouFailed").GetComponent<UISprite>();
		youFailed.spriteName += BLDataShare.Instance.suffix;
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
