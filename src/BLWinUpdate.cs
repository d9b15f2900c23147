/*
 * Fills the win board once in Start, using the BLJudgment found at /Judgment: the level name, the
 * earned stars, the current and high scores, and the new-record badge. The UILabel versions get
 * their text but are disabled. The visible text goes to the UISysFontLabel versions, each of which
 * is made pixel perfect and refreshed.
 */
using UnityEngine;

public class BLWinUpdate : MonoBehaviour
{
	private BLJudgment judgment;
	private UILabel levelNum;
	private UISysFontLabel levelNum_sys;
	private UILabel currentScore;
	private UILabel highScore;
	private UISysFontLabel currentScore_sys;
	private UISysFontLabel highScore_sys;
	private UISprite newRecord;
	private UISprite youWin;
	private Transform[] star = new Transform[3];
	
	void Start ()
	{
		judgment = GameObject.Find ("/Judgment").GetComponent<BLJudgment> ();
		string levelName = string.Empty;
		
		// An even littleLevel gives a plain name and an odd one an S name: bigLevel 0 with
		// littleLevel 4 reads LEVEL 1-3, and with 5 it reads LEVEL 1-S3.
		if (judgment.level.littleLevel % 2 == 0)
		{
			levelName = "LEVEL " + (judgment.level.bigLevel + 1) + "-" + (judgment.level.littleLevel + 2) / 2;
		}
		else
		{
			levelName = "LEVEL " + (judgment.level.bigLevel + 1) + "-S" + (judgment.level.littleLevel + 1) / 2;
		}
		levelNum = transform.Find ("LevelNum").GetComponent<UILabel> ();
		levelNum.text = levelName;
		levelNum.enabled = false;
		levelNum_sys = transform.Find ("LevelNum_Sys").GetComponent<UISysFontLabel> ();
		levelNum_sys.Text = levelName;
		levelNum_sys.MakePixelPerfect ();
		levelNum_sys.Update ();
		star [0] = transform.Find ("Star1");
		star [1] = transform.Find ("Star2");
		star [2] = transform.Find ("Star3");
		for (int i = 0; i < 3; i++)
		{
			// Removes the foreground of each star not earned: with starNum 2 only Star3 loses it,
			// and with 0 all three do.
			if (i > judgment.starNum - 1)
			{
				Destroy (star [i].Find ("FG").gameObject);
			}
		}
		currentScore = transform.Find ("CurrentScore").GetComponent<UILabel> ();
		currentScore.text = string.Empty + judgment.currentScore;
		currentScore.enabled = false;
		highScore = transform.Find ("HighScore").GetComponent<UILabel> ();
		highScore.text = string.Empty + judgment.highScore;
		highScore.enabled = false;
		currentScore_sys = transform.Find ("CurrentScore_Sys").GetComponent<UISysFontLabel> ();
		currentScore_sys.Text = Localization.instance.Get ("YOUR SCORE") + "   " + judgment.currentScore;
		currentScore_sys.MakePixelPerfect ();
		currentScore_sys.Update ();
		highScore_sys = transform.Find ("HighScore_Sys").GetComponent<UISysFontLabel> ();
		highScore_sys.Text = Localization.instance.Get ("HIGH SCORE") + "   " + judgment.highScore;
		highScore_sys.MakePixelPerfect ();
		highScore_sys.Update ();
		newRecord = transform.Find ("NewRecord").GetComponent<UISprite> ();
		// The suffix is appended to the badge and banner sprite names; the badge is hidden when
		// there is no new record.
		newRecord.spriteName = newRecord.spriteName + BLDataShare.Instance.suffix;
		if (!judgment.hasNewRecord)
		{
			newRecord.enabled = false;
		}
		youWin = transform.Find ("SpriteYouWin").GetComponent<UISprite> ();
		youWin.spriteName = youWin.spriteName + BLDataShare.Instance.suffix;
	}

	void Update ()
	{

	}
}
