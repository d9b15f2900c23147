/*
 * Swipe paging for the level panel itself, sharing page state with BLLvItemMove through
 * BLLvShareData. A drag moves BLLvShareData.levelPanel in 640-wide UI units while shifting the
 * clip window the other way. A release past 2% of the screen width changes curPage within 0 to
 * totalPages-1, and Update then eases the panel 20% per frame until it is within one unit of its
 * page. Unlike the item version, a short release here opens nothing.
 */
using UnityEngine;

public class BLLvPanelMove : MonoBehaviour
{
    UIPanel lvPanel;
    float distance;
    bool dragFinish;


    void Start()
    {
        // The clip window adjusted is this object's own UIPanel, while the transform moved is
        // BLLvShareData.levelPanel.
        lvPanel = gameObject.GetComponent<UIPanel>();
    }

    void OnPress(bool isDown)
    {
        if (!isDown)
        {
            if (distance / Screen.width > 0.02 && BLLvShareData.curPage > 0)
            {
                BLLvShareData.curPage--;
            }
            else if (distance / Screen.width < -0.02 && BLLvShareData.curPage < BLLvShareData.totalPages - 1)
            {
                BLLvShareData.curPage++;
            }
            distance = 0;
            dragFinish = true;
        }

    }

    void OnDrag(Vector2 delta)
    {
        distance += delta.x;

        float ratio = 640.0f / Screen.width;
        float deltax = delta.x * ratio;
        
        BLLvShareData.levelPanel.transform.localPosition += new Vector3(deltax, 0, 0);
        lvPanel.clipRange = new Vector4(-BLLvShareData.levelPanel.transform.localPosition.x, lvPanel.clipRange.y, lvPanel.clipRange.z, lvPanel.clipRange.w);
    }

    void Update()
    {
        if (dragFinish)
        {
            Vector3 target = new Vector3(-(BLLvShareData.curPage * BLLvShareData.pageOffset), 0, 0);
            BLLvShareData.levelPanel.transform.localPosition = Vector3.Lerp(BLLvShareData.levelPanel.transform.localPosition, target, 0.2f);
            lvPanel.clipRange = new Vector4(-BLLvShareData.levelPanel.transform.localPosition.x, lvPanel.clipRange.y, lvPanel.clipRange.z, lvPanel.clipRange.w);
            if (Vector3.Distance(BLLvShareData.levelPanel.transform.localPosition, target) <= 1)
            {
                dragFinish = false;
            }
        }
    }
}
