using UnityEngine;

/// <summary>
/// A ball item in the ready view: tapping an owned ball selects it, and tapping an unowned one
/// starts its purchase. Ownership is read from rcvLogin.game.balls, where entry i-1 holds i once
/// ball i is owned. The selection is saved through BLUserGame.serialize.
/// </summary>
public class BLReadyBuyBall : MonoBehaviour
{
    /// <summary>
    /// One-based ball number, used as the buyItem name suffix; minus one, it indexes balls and
    /// KEY_IAP_BALLS.
    /// </summary>
    public int ball_id;

    void OnPress(bool isDown)
    {
        UISprite sprBg = transform.Find("bg").GetComponent<UISprite>();

        sprBg.spriteName = isDown ? "ran_2" : "ran_1";
    }

    void OnClick()
    {
        // ball_id must be from 1 to the length of balls, or the index throws.
        bool isUnlock = ball_id == BLDataShare.Instance.rcvLogin.game.balls[ball_id - 1];
        if (isUnlock)
        {
            // Requires active objects named buyItem1 to buyItem6, since GameObject.Find returns
            // null for missing or inactive ones. Owned items get "dhk_1" and unowned ones get
            // "lock", then this item becomes "dhk_2". With balls {1,0,3,0,0,0} and ball 3 clicked,
            // items 1 and 3 get dhk_1 and the rest get lock, then item 3 becomes dhk_2.
            for (int i = 1; i <= 6; i++)
            {
                bool isCurrent = i == BLDataShare.Instance.rcvLogin.game.balls[i - 1];
                GameObject lockItem = GameObject.Find("buyItem" + i).transform.Find("lock").gameObject;
                lockItem.GetComponent<UISprite>().spriteName = isCurrent ? "dhk_1" : "lock";
                lockItem.GetComponent<UISprite>().MakePixelPerfect();
            }
            GameObject goBuyItem = transform.Find("lock").gameObject;
            goBuyItem.GetComponent<UISprite>().spriteName = "dhk_2";
            goBuyItem.GetComponent<UISprite>().MakePixelPerfect();
            BLDataShare.Instance.rcvLogin.game.ballID = (uint)ball_id;
            BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);
        }
        else
        {
            DDIAP.startPurchase(BLConstants.KEY_IAP_BALLS[ball_id - 1], buyBallFinished);
        }
    }

    /// <summary>
    /// Runs the same path as a tap, so calling it on a ball that is not owned starts a purchase.
    /// </summary>
    public void init()
    {
        OnClick();
    }

    void buyBallFinished(string error, string receipt, string order)
    {
        Handheld.StopActivityIndicator();

        if (error == null && receipt == null && order == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(error))
        {
            // Marks the ball owned and selected and saves it, then reruns init on the ready view's
            // matching item to redraw every lock sprite.
            BLDataShare.Instance.rcvLogin.game.balls[ball_id - 1] = (uint)ball_id;
            BLDataShare.Instance.rcvLogin.game.ballID = (uint)ball_id;
            BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);

            GameObject goReadyView = GameObject.FindGameObjectWithTag("readyViewTag");
            BLReadyBuyBall readyBuyBall = goReadyView.transform.Find("buyBall").Find("buyItem" + ball_id).GetComponent<BLReadyBuyBall>();
            readyBuyBall.init();
        }
        else
        {
            string errorMsg = string.IsNullOrEmpty(error) ? Localization.instance.Get("Connect server failed") : error;
            // During play, the failure popup goes through the in-game variant.
            if (BLDataShare.Instance.IsPlayingGame)
            {
                BLUtility.showPopViewInGame(Localization.instance.Get("Purchase failed!"), errorMsg, null, Localization.instance.Get("OK"), string.Empty);
            }
            else
            {
                BLUtility.showPopView(Localization.instance.Get("Purchase failed!"), errorMsg, null, Localization.instance.Get("OK"));
            }
        }
    }
}
