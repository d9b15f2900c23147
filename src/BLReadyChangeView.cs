/*
 * Toggles the ready view between the ranking list and the ball shop, then asks BLReadyInit to
 * redraw.
 */
using UnityEngine;

public class BLReadyChangeView : MonoBehaviour
{
    void OnClick() 
    {
        BLDataShare.Instance.isShowRank = !BLDataShare.Instance.isShowRank;

        GameObject objReady = GameObject.FindGameObjectWithTag("readyViewTag");
        BLReadyInit readyInit = objReady.GetComponent<BLReadyInit>();
        readyInit.changeView();
    }
}
