/*
 * Writes the localized PAUSED word into this object's UISysFontLabel in Start; if none is
 * attached, nothing happens.
 */
using UnityEngine;

public class BLSetPausedWord : MonoBehaviour {
	
	private UISysFontLabel pausedWord_sys;
	
	// Use this for initialization
	void Start () {
	
		pausedWord_sys = GetComponent<UISysFontLabel>();
		if(pausedWord_sys != null) {
			pausedWord_sys.Text = Localization.instance.Get("PAUSED");
			pausedWord_sys.MakePixelPerfect();
			pausedWord_sys.Update();
		}			
	}
}
