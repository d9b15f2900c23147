using UnityEngine;

/// <summary>
/// Sets the NGUI UIRoot manualHeight for the screen aspect, minus the ad banner height when ads are
/// on.
/// </summary>
public class BLRootChange : MonoBehaviour
{
	private BLJudgment judgment;
	private float adBarHeight;
	
	// 手动处理UIRoot的manualHeight
	private UIRoot mRoot;
	
	private int targetHeight = 960;
	private int targetWidth = 640;
	// Use this for initialization
	void Start ()
	{
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
		
		adBarHeight = 100.0f;
		
		mRoot = this.GetComponent<UIRoot>();
		
		SetManualHeight();
	} // end Start()
	
	// Update is called once per frame
	void Update ()
	{
		// Other code raises this flag to request a relayout; it is cleared before recomputing so
		// one request is handled once.
		if(judgment.hasUIRootChange == true)
		{
			judgment.hasUIRootChange = false;
			
			SetManualHeight();
		} // end if
	} // end Update()
	
	// 重新设置根节点的manualHeight
	private void SetManualHeight()
	{
		// Screens taller than 640x960 keep a width of 640 and scale the height. For example,
		// 1080x1920 gives round(640*1.778) = 1138.
		if((float)Screen.height/Screen.width > (float)targetHeight/targetWidth)
		{
			mRoot.manualHeight = Mathf.RoundToInt(targetWidth*((float)Screen.height/Screen.width));
		} // end if
		else
		{
			mRoot.manualHeight = targetHeight;
		} // end else

		// A missing key reads as 0, so ads are assumed on unless the preference is set.
		if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0)
			mRoot.manualHeight -= Mathf.RoundToInt(adBarHeight);
	} // end SetManualHeight()
} // end class BLRootChange
