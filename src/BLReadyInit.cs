/*
 * Sets up the ready view shown before a level: ad placement, the selected ball, the level number
 * label and the switch between ranking list and ball shop. Start picks the first mode from
 * BLUtility's first-play and record checks and draws the view. It then sends a level ranking
 * request, whose callback fills rankGrid with the player's cell, other players' cells and an
 * invite cell. changeView is public so BLReadyChangeView and the callback can redraw after
 * isShowRank or showArrow changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class BLReadyInit : MonoBehaviour {

    /// <summary>
    /// Set in the inspector; Start looks up the UIGrid under it to hold the ranking cells.
    /// </summary>
    public UIPanel rankPanel;
    UIGrid rankGrid;
    /// <summary>
    /// Set by the ranking callback when at least four other players are listed; the arrow shows
    /// only then and only in ranking mode.
    /// </summary>
    bool showArrow;
	// Use this for initialization
	void Start () 
    {
        // Outside play, and while the no-ad preference is unset or zero, the ad is moved to the
        // bottom and shown.
        if (PlayerPrefs.GetInt("PREFS_NO_AD") == 0 && !BLDataShare.Instance.IsPlayingGame)
        {
            DDAD.moveAdBottom();
            DDAD.showAD(true);
        }

        rankGrid = rankPanel.GetComponentInChildren<UIGrid>();
        uint ball_id = BLDataShare.Instance.rcvLogin.game.ballID;
        // Re-selects the saved ball through init, which also redraws every ball item's lock
        // sprite.
        BLReadyBuyBall readyBuyBall = transform.Find("buyBall").Find("buyItem" + ball_id).GetComponent<BLReadyBuyBall>();
        readyBuyBall.init();

        int stage_id = BLUtility.getCurrentStage();
        int level_id = BLUtility.getCurrentLevel(stage_id);
        
        bool isFirstPlay = BLUtility.isFirstPlayLevel(stage_id, level_id);
        bool isBreakRecord = BLUtility.isBreakRecordLevel(stage_id, level_id);
        // The ranking opens first when the level is played for the first time or its record was
        // broken; otherwise the ball shop opens.
        BLDataShare.Instance.isShowRank = isFirstPlay || isBreakRecord;        
        
        initView();
        changeView();
		
        // The request is sent after the view is drawn, so the ranking list fills in later, when
        // getLevelRankingDidFinishCallback runs.
        BLInterfaceRanking net = new BLInterfaceRanking(this.gameObject);
        net.getLevelRankingDelegate = getLevelRankingDidFinishCallback;

        BLSendLevelRanking send = new BLSendLevelRanking((uint)stage_id, (uint)level_id);
        send.fillData();
        net.getLevelRanking(send);
    }

    void initView()
    {
        transform.Find("playLabel").GetComponent<UISysFontLabel>().Text = Localization.instance.Get("Play");
        transform.Find("playLabel").GetComponent<UISysFontLabel>().Update();

        // Appends the language suffix chosen at login to the level title's sprite name; Start
        // calls initView once, so the suffix is added once.
        transform.Find("levelTitle").gameObject.GetComponent<UISprite>().spriteName += BLDataShare.Instance.suffix;
        transform.Find("levelTitle").gameObject.GetComponent<UISprite>().MakePixelPerfect();

        int stageId = BLUtility.getCurrentStage() + 1;
        int levelId = BLUtility.getCurrentLevel(BLUtility.getCurrentStage()) + 1;
        UILabel lbLevelNo = transform.Find("levelNo").GetComponent<UILabel>();
        // Level indexes alternate between normal and special, and the one-based levelId is split
        // by parity. Index 2 gives levelId 3 and "stage-2"; index 3 gives levelId 4 and
        // "stage-S2".
        if (levelId % 2 == 0)
        {
            lbLevelNo.text = stageId.ToString() + "-S" + (levelId / 2).ToString();
        }
        else
        {
            lbLevelNo.text = stageId.ToString() + "-" + ((levelId + 1) / 2).ToString();
        }
    }

    public void changeView()
    {
        // Only one of the two content panels is active at a time, and the dot sprites swap to mark
        // which one.
        transform.Find("rankPanel").gameObject.SetActive(BLDataShare.Instance.isShowRank);
        transform.Find("buyBall").gameObject.SetActive(!BLDataShare.Instance.isShowRank);

        UISysFontLabel lbTitle = transform.Find("titleLabel").GetComponent<UISysFontLabel>();
        lbTitle.Text = Localization.instance.Get(Localization.instance.Get(BLDataShare.Instance.isShowRank ? "Ranking List" : "Basketball Shop"));
        lbTitle.Update();
        lbTitle.MakePixelPerfect();

        transform.Find("arrow").gameObject.SetActive(BLDataShare.Instance.isShowRank && showArrow);
        transform.Find("rankDot").GetComponent<UISprite>().spriteName = BLDataShare.Instance.isShowRank ? "point_2r" : "point_1r";
        transform.Find("buyDot").GetComponent<UISprite>().spriteName = BLDataShare.Instance.isShowRank ? "point_1r" : "point_2r";
    }


    void getLevelRankingDidFinishCallback(BLInterface net, BLRcvLevelRanking result)
    {
        // Removes any BLTransformRanking component on this object when results arrive.
        BLTransformRanking transformRank = gameObject.GetComponent<BLTransformRanking>();
        if (null != transformRank)
        {
            Destroy(transformRank);
        }


        List<BLRankWithin100> rankListWithin100 = new List<BLRankWithin100>();
        // Skips the player's own entry by uid, so the player appears only in the separate self
        // cell; a null within100 leaves the list empty.
        for (int i = 0; result.within100 != null && i < result.within100.Length; ++i)
        {
            if (result.within100[i].uid != BLDataShare.Instance.rcvLogin.game.uid)
            {
                rankListWithin100.Add(result.within100[i]);
            }
        }

        if (rankListWithin100.Count >= 4)
        {
            showArrow = true;
            changeView();
        }

        // The player's own cell is built first, from the in-game or normal prefab, and the
        // prefab's own UIPanel is removed before its labels are filled.
        GameObject goCell = (GameObject)Instantiate(Resources.Load(BLDataShare.Instance.IsPlayingGame ? "GUI/rankCellInGame" : "GUI/rankCell"));
        goCell.transform.parent = rankGrid.transform;
        goCell.transform.localPosition = new Vector3(0, 0, -2);
        goCell.transform.localScale = new Vector3(1, 1, 1);

        NGUITools.Destroy(goCell.GetComponent<UIPanel>());
        goCell.transform.Find("cellBg").GetComponent<UISprite>().spriteName = "rlan1";

        UISysFontLabel nameLabel = goCell.transform.Find("nameLabel").GetComponent<UISysFontLabel>();
        nameLabel.Text = BLDataShare.Instance.rcvLogin.game.nick;
        nameLabel.Update();

        int stage_id = BLUtility.getCurrentStage();
        int level_id = BLUtility.getCurrentLevel(stage_id);
        // The player's score comes from BLUtility's high score for this level, not from the
        // ranking reply.
        ulong selfScore = (ulong)BLUtility.getHighScoreOfLevel(stage_id, level_id);

        UISysFontLabel coinLabel = goCell.transform.Find("coinLabel").GetComponent<UISysFontLabel>();
        coinLabel.Text = selfScore.ToString();
        coinLabel.Update();

        UISysFontLabel rankNo = goCell.transform.Find("rankNo").GetComponent<UISysFontLabel>();
        // The rank is chosen from the coarsest bucket down. A score below the beyond500, beyond300
        // or beyond200 score gets that label, and a score below the last listed score ranks one
        // past the list. Otherwise it takes the position of the first listed score not above the
        // player's. With others at 900, 700 and 500, a score of 600 ranks 3 and a score of 400
        // ranks 4.
        if (null != result.beyond500 && selfScore < result.beyond500.score)
        {
            rankNo.Text = "500+";
        }
        else if (null != result.beyond300 && selfScore < result.beyond300.score)
        {
            rankNo.Text = "300+";
        }
        else if (null != result.beyond200 && selfScore < result.beyond200.score)
        {
            rankNo.Text = "200+";
        }
        else if (rankListWithin100.Count >= 1 && selfScore < rankListWithin100[rankListWithin100.Count - 1].score)
        {
            rankNo.Text = (rankListWithin100.Count + 1).ToString();
        }
        else
        {
            rankNo.Text = "1";
            for (int j = 0; j < rankListWithin100.Count; ++j)
            {
                if (selfScore >= rankListWithin100[j].score)
                {
                    rankNo.Text = (j + 1).ToString();
                    break;
                }
            }
        }
        rankNo.Update();
        rankGrid.repositionNow = true;

        // Other players' cells are added only on a successful status; the self and invite cells
        // are added either way.
        if (result.status == BLStatus.statusSuccess)
        {
            for (int i = 0; i < rankListWithin100.Count; ++i)
            {
                GameObject goFriendCell = (GameObject)Instantiate(Resources.Load(BLDataShare.Instance.IsPlayingGame ? "GUI/rankCellInGame" : "GUI/rankCell"));
                goFriendCell.transform.parent = rankGrid.transform;
                goFriendCell.transform.localPosition = new Vector3(0, 0, -2);
                goFriendCell.transform.localScale = new Vector3(1, 1, 1);

                NGUITools.Destroy(goFriendCell.GetComponent<UIPanel>());

                UISysFontLabel friendNameLabel = goFriendCell.transform.Find("nameLabel").GetComponent<UISysFontLabel>();
                friendNameLabel.Text = rankListWithin100[i].game.nick;
                friendNameLabel.Update();

                UISysFontLabel friendCoinLabel = goFriendCell.transform.Find("coinLabel").GetComponent<UISysFontLabel>();
                friendCoinLabel.Text = rankListWithin100[i].score.ToString();
                friendCoinLabel.Update();

                UISysFontLabel friendRankNo = goFriendCell.transform.Find("rankNo").GetComponent<UISysFontLabel>();
                // Players scoring more than the player keep i+1, and the rest shift down one to
                // make room for the player. In the example above, 900, 700 and 500 rank 1, 2 and
                // 4, and a tie places the player ahead.
                friendRankNo.Text = (rankListWithin100[i].score > selfScore ? i + 1 : i + 2).ToString();
                friendRankNo.Update();

                rankGrid.repositionNow = true;
            }
        }

        // The invite cell is added last, after the self cell and any other players' cells.
        GameObject goInviteCell = (GameObject)Instantiate(Resources.Load(BLDataShare.Instance.IsPlayingGame ? "GUI/friendCellInGame" : "GUI/friendCell"));
        goInviteCell.transform.parent = rankGrid.transform;
        goInviteCell.transform.localPosition = new Vector3(0, 0, -2);
        goInviteCell.transform.localScale = new Vector3(1, 1, 1);
        
        NGUITools.Destroy(goInviteCell.GetComponent<UIPanel>());

        UISysFontLabel fbLabel = goInviteCell.transform.Find("fbLabel").GetComponent<UISysFontLabel>();
        fbLabel.Text = Localization.instance.Get("Invite Friends");
        fbLabel.Update();
        fbLabel.MakePixelPerfect();
        
        rankGrid.repositionNow = true;
    }

}
