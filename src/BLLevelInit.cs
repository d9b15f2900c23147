/*
 * Builds the level-select screen. Start relabels the shared level view for the current stage and
 * language suffix, stores this object as the shared level panel, then calls initItem. initItem
 * lays out one button per level across horizontally offset pages and styles each from unlock and
 * star data. It also creates one gray dot per page and a single yellow marker. gotoPage scrolls
 * the container to the shared current page. Update moves the yellow marker under that page every
 * frame, reading dotStartX and yellowDot, which initItem sets.
 */
using System;
using UnityEngine;

public class BLLevelInit : MonoBehaviour
{
	/// <summary>
	/// Every page dot sits at this local y under dotPanel; kDotOffset is the horizontal gap between
	/// neighbouring dots.
	/// </summary>
	private const int kDotY = -256;
	private const int kDotOffset = 36;
	public GameObject prefabItem;
	public GameObject prefabGray;
	public GameObject prefabYellow;
	public Transform dotPanel;
	private GameObject yellowDot;
	/// <summary>
	/// x of the first dot, chosen so the dot row is centred on zero; both dot creation and the
	/// yellow marker use it.
	/// </summary>
	private int dotStartX;
	
	
	// Use this for initialization
	void Start () 
	{
		GameObject levelGO = GameObject.FindGameObjectWithTag("levelViewTag");
		// Stages are zero-based, so the number sprite shows stage plus one; stage 0 shows sprite
		// "1".
		levelGO.transform.Find("lvNumber").GetComponent<UISprite>().spriteName = (BLUtility.getCurrentStage() + 1).ToString();
		// Appending the suffix selects the language-specific sprite; MakePixelPerfect afterwards
		// resizes the widget to the new sprite.
		levelGO.transform.Find("title").GetComponent<UISprite>().spriteName += BLDataShare.Instance.suffix;
		levelGO.transform.Find("title").GetComponent<UISprite>().MakePixelPerfect();
		levelGO.transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite += BLDataShare.Instance.suffix;
		levelGO.transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite += BLDataShare.Instance.suffix;
		levelGO.transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite += BLDataShare.Instance.suffix;
		levelGO.transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName += BLDataShare.Instance.suffix;
		levelGO.transform.Find("closeButton2").GetComponentInChildren<UISprite>().MakePixelPerfect();
		
		BLLvShareData.levelPanel = gameObject;
		initItem();
	}
	
	private void initItem()
	{
		BLLvShareData.totalPages = 4;
		BLLvShareData.pageOffset = 540;
		// With 4 pages and a 36 gap the row is 108 wide, so dotStartX is -54 and dots land at -54,
		// -18, 18 and 54.
		int totalDotWidth = (BLLvShareData.totalPages - 1) * kDotOffset;
		dotStartX = -totalDotWidth / 2;
		
		for(int i = 0; i < BLConstants.littleLevelAmount; i ++)
		{
			GameObject itemInstance = Instantiate(prefabItem) as GameObject;
			itemInstance.name = i.ToString();
			itemInstance.transform.parent = transform;
			// Column (i % 3) - 1 gives -1, 0 or 1, times 180. Each page adds 540, matching
			// pageOffset. Row (i / 3) % 3 gives y of 190, 20 or -150, so rows repeat every 9
			// items. For i = 10: column 1 gives x 0 plus the page term, and row 3 % 3 = 0 gives y
			// 190.
			itemInstance.transform.localPosition = new Vector3(((i % 3) - 1) * 180 + (i / BLLvShareData.kLevelsPerPage) * 180 * 3, 190 - (i / 3) % 3 * 170, -1);
			itemInstance.transform.localScale = new Vector3(1, 1, 1);
			
			UILabel lvNumber = itemInstance.transform.Find("lvNumber").GetComponent<UILabel>();
			UISprite lvBack = itemInstance.transform.Find("lvSprite").GetComponent<UISprite>();
			UISprite star1 = itemInstance.transform.Find("lvStar1").GetComponent<UISprite>();
			UISprite star2 = itemInstance.transform.Find("lvStar2").GetComponent<UISprite>();
			UISprite star3 = itemInstance.transform.Find("lvStar3").GetComponent<UISprite>();
			
			int levelNumber = i+1;
			// Even level numbers (odd indices) are special; their unlock state comes only from the
			// PREFS_SPECIAL_ENABLE pref and replaces the per-level result.
			bool isSpecial = (levelNumber % 2) == 0 ;
			bool isUnlocked = BLUtility.isLevelUnlocked(BLUtility.getCurrentStage(), i);
			
			if(isSpecial){
				isUnlocked = (PlayerPrefs.GetInt("PREFS_SPECIAL_ENABLE") == 1);
			}
			
			if(isUnlocked){
				lvBack.spriteName = isSpecial?"gk_3":"gk_1";
			}
			else{
				// A locked special level picks one of two sprites at random each time the view is
				// built.
				lvBack.spriteName = isSpecial ? (UnityEngine.Random.value <= 0.5f ? "gk_4" : "gk_5" ) : "gk_2";
			}
			
			if(!isUnlocked)
			{
				lvNumber.gameObject.SetActive(false);
				
			}
			else if(isSpecial)
			{
				lvNumber.font = Resources.Load("FontRef/SPFontRef", typeof(UIFont)) as UIFont;
				// Special levels count separately: level 2 shows "s1", level 4 shows "s2". The
				// label is also moved down 15.
				lvNumber.text = "s"+((levelNumber) / 2).ToString();
				lvNumber.transform.localPosition -= new Vector3(0,15,0);
				
			}
			else
			{
				lvNumber.font = Resources.Load("FontRef/GKFontRef", typeof(UIFont)) as UIFont;
				// Normal levels are the odd numbers, renumbered from 1: level 1 shows 1, level 3
				// shows (3 + 1) / 2 = 2.
				lvNumber.text = ((levelNumber + 1) / 2).ToString();
			}

			if(isUnlocked)
			{
				int lvStarNumber = BLUtility.getStarNumOfLevel(BLUtility.getCurrentStage(), i);
				setStarsNumber(star1, star2, star3, lvStarNumber);
				
			}else{
				star1.gameObject.SetActive(false);
				star2.gameObject.SetActive(false);
				star3.gameObject.SetActive(false);
			}
			
		}
		
		// One gray dot per page at depth 0, so the yellow marker at depth 1 draws over it.
		for(int i = 0; i < BLLvShareData.totalPages; i ++)
		{
			GameObject dotInstance = Instantiate(prefabGray) as GameObject;
			dotInstance.transform.parent = dotPanel;
			dotInstance.transform.localPosition = new Vector3(dotStartX + i * kDotOffset, kDotY, -1);
			dotInstance.transform.localScale = new Vector3(16, 18, 1);
			dotInstance.GetComponent<UISprite>().depth = 0;
		}
		
		yellowDot = Instantiate(prefabYellow) as GameObject;
		yellowDot.GetComponent<UISprite>().depth = 1;
		
		setYellowPos();
		gotoPage();
	}
	
	private void gotoPage()
	{
		// The container moves left by whole pages; curPage 2 gives x = -1080, which brings that
		// page's items to the centre.
		transform.localPosition = new Vector3(-BLLvShareData.curPage * BLLvShareData.pageOffset, 0, 0);
		
		UIPanel panel = transform.GetComponent<UIPanel>();
		// The clip centre moves opposite to the container offset, so in local coordinates the
		// visible window stays over the current page.
		panel.clipRange = new Vector4(-transform.localPosition.x, panel.clipRange.y, panel.clipRange.z, panel.clipRange.w);
	}

	void Update ()
	{
		setYellowPos();
	}
	private void setYellowPos()
	{
		// Parent and scale are set again on every call, as well as the position.
		yellowDot.transform.parent = dotPanel;
		yellowDot.transform.localPosition = new Vector3(dotStartX + BLLvShareData.curPage * kDotOffset, kDotY, -1);
		yellowDot.transform.localScale = new Vector3(24, 24, 1);
	}
	
	/// <summary>
	/// One star shows only the middle sprite. Two stars hide the middle and pull the outer pair 20
	/// units inward. Three or more show all three, and zero or less hides all. The 2-star shift
	/// adds to the position, so it relies on running once per freshly created item.
	/// </summary>
	private void setStarsNumber(UISprite star1, UISprite star2, UISprite star3, int number)
	{
		if(number <= 0)
		{
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
			
		}else if(number == 1)
		{
			star1.gameObject.SetActive(false);
			star2.spriteName = "star_1";
			star3.gameObject.SetActive(false);
			
		}else if(number == 2)
		{
			star1.spriteName = "star_2";
			star1.transform.localPosition += new Vector3(20,0,0);
			star2.gameObject.SetActive(false);
			star3.spriteName = "star_2";
			star3.transform.localPosition += new Vector3(-20,0,0);
			
		}else{
			star1.spriteName = "star_3";
			star2.spriteName = "star_3";
			star3.spriteName = "star_3";
		}
	}
}
