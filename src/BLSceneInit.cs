using UnityEngine;

/// <summary>
/// Loads level data and picks the HD or SD atlas before other scripts use it.
/// </summary>
public class BLSceneInit : MonoBehaviour
{
	//UI对象的图集引用
	public UIAtlas refGameAtlas;
	// Use this for initialization
	void Awake()
	{
		// 加载全局数据表
		BLUtility.LoadLevelData();
		
		// 更换对应的资源
		if(Application.platform == RuntimePlatform.IPhonePlayer && (Screen.width >= 640 || Screen.height >= 960))
		{
			refGameAtlas.replacement = Resources.Load("GAtlas/GameAtlas_HD", typeof(UIAtlas)) as UIAtlas;
		} // end if
		else
		{
			refGameAtlas.replacement = Resources.Load("GAtlas/GameAtlas_SD", typeof(UIAtlas)) as UIAtlas;
		} // end else

		// Frees the atlas that is no longer referenced after the replacement swap.
		Resources.UnloadUnusedAssets();
		if(PlayerPrefs.GetInt("PREFS_NO_AD") == 0)
		{
			DDAD.moveAdTop();
			DDAD.showAD(true);
		}
	} // end Awake()
	
	public void UnloadResources()
	{
		Resources.UnloadAsset(refGameAtlas.replacement);
	} // end UnloadResources()

	// Use this for initialization
	void Start ()
	{
		
	} // end Start()
	
	// Update is called once per frame
	void Update ()
	{

	} // end Update()
} // end class BLSceneInit
