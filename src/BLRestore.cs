using UnityEngine;
using LitJson;

/// <summary>
/// Restores earlier purchases and reapplies them. The special level key sets PREFS_SPECIAL_ENABLE.
/// Each key found in BLConstants.KEY_IAP_BALLS marks that ball owned and refreshes its item in the
/// view tagged buyBallViewTag. Keys in neither list are skipped, and an error or an empty item list
/// changes nothing.
/// </summary>
public class BLRestore : MonoBehaviour
{
    void OnClick()
    {
        DDIAP.restore(restoreFinished);
    }

    void restoreFinished(string error, DDIAPItem[] items)
    {
        if (string.IsNullOrEmpty(error))
        {
            if (items != null && items.Length > 0)
            {
                // Read before the loop so the originally selected ball's init runs last, after the
                // restored items.
                uint ball_id = BLDataShare.Instance.rcvLogin.game.ballID;
                foreach (DDIAPItem item in items)
                {
                    if (item.IapKey == "basketball.ulevel")
                    {
                        PlayerPrefs.SetInt("PREFS_SPECIAL_ENABLE", 1);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        int index = System.Array.IndexOf(BLConstants.KEY_IAP_BALLS, item.IapKey);
                        if (index != -1)
                        {
                            // The position in KEY_IAP_BALLS gives the one-based ball id: index 2
                            // gives ball 3, stored as balls[2] = 3.
                            uint new_ball_id = (uint)(index + 1);
                            BLDataShare.Instance.rcvLogin.game.balls[index] = new_ball_id;
                            GameObject goBuyBallView = GameObject.FindGameObjectWithTag("buyBallViewTag");
                            BLBuyBall buyBall = goBuyBallView.transform.Find("ballItem" + new_ball_id).GetComponent<BLBuyBall>();
                            buyBall.init();
                        }
                    }
                }

                GameObject goView = GameObject.FindGameObjectWithTag("buyBallViewTag");
                BLBuyBall selectedBall = goView.transform.Find("ballItem" + ball_id).GetComponent<BLBuyBall>();
                selectedBall.init();
                // The game data is saved once, after all items are applied.
                BLUserGame.serialize(BLDataShare.Instance.rcvLogin.game);
            }
        }
    }
}
