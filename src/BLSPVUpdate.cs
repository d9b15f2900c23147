/*
 * Sets the Text child's system-font label to the localized "Tap screen to continue" prompt once,
 * in Start.
 */
using UnityEngine;

public class BLSPVUpdate : MonoBehaviour {
	
	private UISysFontLabel text;
	
	// Use this for initialization
	void Start () {
	
		text = transform.Find("Text").GetComponent<UISysFontLabel>();
		text.Text = Localization.instance.Get("Tap screen to continue");
		text.MakePixelPerfect();
		text.Update();
	}
}
