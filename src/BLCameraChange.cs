/*
 * Sets this camera's viewport once at start and again whenever BLJudgment raises the change flag
 * that matches the camera's name. While PREFS_NO_AD is 0, which includes when it was never set,
 * the viewport stops 100 pixels below the top of the screen; otherwise it fills the full height.
 */
using UnityEngine;

/// <summary>
/// Camera change.Camera改变,因为增加了广告条，所以在有广告条时要移动camera
/// </summary>
public class BLCameraChange : MonoBehaviour 
{
	private BLJudgment judgment;
	private float adBarHeight;
	
	void Start() 
	{
		judgment = GameObject.Find("/Judgment").GetComponent<BLJudgment>();
		
		adBarHeight = 100.0f;
		SetViewPortHeight();
	}
	
	void Update() 
	{
		// Each flag is cleared as soon as it is handled, so one raise leads to one update for one
		// named camera.
		if (judgment.hasUICameraChange && this.name == "UI Camera")
		{
			judgment.hasUICameraChange = false;
			SetViewPortHeight();
		}
		
		if (judgment.hasThreeDCameraChange && this.name == "Main Camera")
		{
			judgment.hasThreeDCameraChange = false;
			SetViewPortHeight();
		}
	}
	
	private void SetViewPortHeight()
	{
		/// 纯广告计费模式
		if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0)
		{
			this.camera.rect = new Rect(0, 0, this.camera.rect.width, (Screen.height - adBarHeight) / Screen.height);					
		}
		else
		{
			this.camera.rect = new Rect(0, 0, this.camera.rect.width, 1);
		}
	}
}
