// Stand-in for NGUI (widgets, slider, buttons, checkbox, panel, grid, root, atlas, font, NGUITools,
// Localization) and the SysFont label: plain components that keep what the scripts set. No
// language data ships, so Localization.Get returns its key.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	/// <summary>
	/// An empty body in this stub, while NGUI's MakePixelPerfect resizes the widget to the pixel
	/// size of its sprite, texture or text, so widget scales stay as set.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1;
}

public class UILabel : UIWidget
{
	public UIFont font;
	public string text = "";
}

public class UITexture : UIWidget
{
	public Material material = new Material();
	public Texture mainTexture;
}

public class UISysFontLabel : UIWidget
{
	public string Text = "";
	public void Update() { }
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
	public Transform foreground;
	public Vector2 fullSize = new Vector2(200, 20);
}

public class UIImageButton : MonoBehaviour
{
	public string normalSprite = "";
	public string hoverSprite = "";
	public string pressedSprite = "";
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 960;
}

public class UIAtlas : Object
{
	public UIAtlas replacement;
}

public class UIFont : Object
{
	public UIFont replacement;
}

public static class NGUITools
{
	public static float soundVolume = 1;
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		Object.Destroy(obj);
	}
}

public class Localization
{
	internal static Localization current;
	public static Localization instance { get { return current ?? (current = new Localization()); } }
	public string currentLanguage = "en";
	public string Get(string key) { return key; }
}
