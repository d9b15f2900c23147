using UnityEngine;

/// <summary>
/// Sets the UIRoot's manual height for a 640x960 layout, raising it on screens taller than 2:3 so
/// the 640-unit width still fits.
/// </summary>
public class BLRootAdjustment : MonoBehaviour
{
    int targetWidth = 640;
    int targetHeight = 960;

    UIRoot mRoot;

    void Awake()
    {
        mRoot = GetComponent<UIRoot>();
    }
    
    // Use this for initialization
    void Start()
    {
        if ((float)Screen.height / Screen.width > (float)targetHeight / targetWidth)
        {
            // For a 640x1136 screen, 1136/640 = 1.775 > 1.5, so the height becomes 640*1.775 =
            // 1136. A 768x1024 screen (ratio 1.33) keeps 960.
            mRoot.manualHeight = Mathf.RoundToInt(targetWidth * ((float)Screen.height / Screen.width));
        }
        else
        {
            mRoot.manualHeight = targetHeight;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
