/*
 * Lets a level item both page the shared level panel and open the ready view. Dragging moves
 * BLLvShareData.levelPanel and its clip window together. On release, a horizontal swipe past 2% of
 * the screen width changes BLLvShareData.curPage, a near-still release counts as a tap, and Update
 * then eases the panel to the chosen page. A tap on an unlocked level replaces the level view with
 * prefabReady. A tap on a locked special level starts a purchase, whose result
 * buySpecialDidFinished handles.
 */
using UnityEngine;


public class BLLvItemMove : MonoBehaviour
{
    public GameObject prefabReady;

    UIPanel lvPanel;
    /// <summary>
    /// Horizontal drag accumulated in screen pixels since the last release.
    /// </summary>
    float distance;
    /// <summary>
    /// Set on release so Update keeps animating the panel toward its page until it is within one
    /// unit.
    /// </summary>
    bool dragFinish;


    void Start()
    {
        lvPanel = BLLvShareData.levelPanel.GetComponent<UIPanel>();        
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            // A positive (rightward) swipe goes back a page; on a 640-pixel-wide screen the
            // threshold is 12.8 pixels. A swipe past the threshold at the first or last page
            // matches no branch and just snaps back, and a ratio of exactly ±0.02 neither pages
            // nor opens the view.
            if (distance / Screen.width > 0.02 && BLLvShareData.curPage > 0)
            {
                BLLvShareData.curPage--;
            }
            else if (distance / Screen.width < -0.02 && BLLvShareData.curPage < BLLvShareData.totalPages - 1)
            {
                BLLvShareData.curPage++;
            }
            else if (distance / Screen.width > -0.02 && distance / Screen.width < 0.02)
            {
                showReadyView();
            }

            distance = 0;
            dragFinish = true;
        }

    }

    void OnDrag(Vector2 delta)
    {
        distance += delta.x;

        // Converts screen pixels to units of a 640-wide layout: on a 1280-wide screen, a 10-pixel
        // drag moves the panel 5 units.
        float ratio = 640.0f / Screen.width;
        float deltax = delta.x * ratio;

        BLLvShareData.levelPanel.transform.localPosition += new Vector3(deltax, 0, 0);
        // Moves the clip centre opposite to the panel position, so the visible window stays fixed
        // on screen while the content slides.
        lvPanel.clipRange = new Vector4(-BLLvShareData.levelPanel.transform.localPosition.x, lvPanel.clipRange.y, lvPanel.clipRange.z, lvPanel.clipRange.w);
    }

    void OnClick()
    {

    }

    void Update()
    {
        if (dragFinish)
        {
            // Target x is minus the page times pageOffset; for example, page 2 with offset 640
            // gives -1280. Each frame closes 20% of the remaining gap.
            Vector3 target = new Vector3(-(BLLvShareData.curPage * BLLvShareData.pageOffset), 0, 0);
            BLLvShareData.levelPanel.transform.localPosition = Vector3.Lerp(BLLvShareData.levelPanel.transform.localPosition, target, 0.2f);
            lvPanel.clipRange = new Vector4(-BLLvShareData.levelPanel.transform.localPosition.x, lvPanel.clipRange.y, lvPanel.clipRange.z, lvPanel.clipRange.w);
            if (Vector3.Distance(BLLvShareData.levelPanel.transform.localPosition, target) <= 1)
            {
                dragFinish = false;
            }
        }
    }

    void showReadyView()
    {
        // The item's GameObject name must be its level index; int.Parse throws on any other name.
        int itemId = int.Parse(transform.name);

        BLUtility.setCurrentLevel(BLUtility.getCurrentStage(), itemId);

        // Odd indexes are special levels, unlocked by the stored purchase flag instead of normal
        // progress. A locked normal level returns without doing anything.
        bool bSpecial = (itemId % 2 != 0);
        bool bUnlock = BLUtility.isLevelUnlocked(BLUtility.getCurrentStage(), BLUtility.getCurrentLevel(BLUtility.getCurrentStage()));
        if (bSpecial)
        {
            bUnlock = PlayerPrefs.GetInt("PREFS_SPECIAL_ENABLE") == 1;
        }

        if (!bUnlock)
        {
            if (bSpecial)
            {
                DDIAP.startPurchase("basketball.ulevel", buySpecialDidFinished);
            }
            return;
        }

        NGUITools.Destroy(GameObject.FindGameObjectWithTag("levelViewTag"));

        GameObject goReadyView = (GameObject)Instantiate(prefabReady);
        goReadyView.transform.parent = GameObject.Find("Panel").transform;
        goReadyView.transform.localPosition = new Vector3(0, 0, -2);
        goReadyView.transform.localScale = new Vector3(1, 1, 1);
    }


    void buySpecialDidFinished(string error, string receipt, string order)
    {
        Handheld.StopActivityIndicator();

        // When all three values are null, it returns after stopping the indicator and shows no
        // popup.
        if (error == null && receipt == null && order == null)
        {
            return;
        }

        // On success it stores the special flag, rebuilds the level view and shows a thank-you
        // popup; otherwise the popup shows the error text.
        if (string.IsNullOrEmpty(error))
        {
            PlayerPrefs.SetInt("PREFS_SPECIAL_ENABLE", 1);
            PlayerPrefs.Save();

            NGUITools.Destroy(GameObject.FindGameObjectWithTag("levelViewTag"));
            BLUtility.showLevelView();

            BLUtility.showPopView(Localization.instance.Get("Congratulations"), Localization.instance.Get("Thanks for your purchase!"), null, Localization.instance.Get("OK"));
        }
        else
        {
            string errorMsg = string.IsNullOrEmpty(error) ? Localization.instance.Get("Connect server failed") : error;
            BLUtility.showPopView(Localization.instance.Get("Purchase failed!"), errorMsg, null, Localization.instance.Get("OK"));
        }
    }
}
