/*
 * Settings popup. Start finds the child widgets by name, adds the shared suffix to sprite names
 * and fills the labels with localized text. It also applies the stored music and sound choices.
 * Other scripts change the settings through the public setters. Each setter saves the choice,
 * swaps the on/off highlight sprites and applies the volume.
 */
using UnityEngine;

public class BLSettingInit : MonoBehaviour {

	UISprite title;
	UISysFontLabel musicTitle;
	UISysFontLabel soundTitle;
	UISprite musicOnBg;
	UISysFontLabel musicOnTxt;
	UISprite musicOffBg;
	UISysFontLabel musicOffTxt;
	UISprite soundOnBg;
	UISysFontLabel soundOnTxt;
	UISprite soundOffBg;
	UISysFontLabel soundOffTxt;
	UISysFontLabel contactLabel;
	UISysFontLabel versionLabel;
	
    /// <summary>
    /// The Find calls must come before setMusicStatus and setSoundStatus, which write to the sprite
    /// fields they assign.
    /// </summary>
    void Start(){
		title = this.transform.Find("title").GetComponent<UISprite>();
		musicTitle = this.transform.Find("musicTitle").GetComponent<UISysFontLabel>();
		soundTitle = this.transform.Find("soundTitle").GetComponent<UISysFontLabel>();
		musicOnBg = this.transform.Find("musicOnBg").GetComponent<UISprite>();
		musicOnTxt = this.transform.Find("musicOnTxt").GetComponent<UISysFontLabel>();
		musicOffBg = this.transform.Find("musicOffBg").GetComponent<UISprite>();
		musicOffTxt = this.transform.Find("musicOffTxt").GetComponent<UISysFontLabel>();
		soundOnBg = this.transform.Find("soundOnBg").GetComponent<UISprite>();
		soundOnTxt = this.transform.Find("soundOnTxt").GetComponent<UISysFontLabel>();
		soundOffBg = this.transform.Find("soundOffBg").GetComponent<UISprite>();
		soundOffTxt = this.transform.Find("soundOffTxt").GetComponent<UISysFontLabel>();
		contactLabel = this.transform.Find("contactLabel").GetComponent<UISysFontLabel>();
		versionLabel = this.transform.Find("versionLabel").GetComponent<UISysFontLabel>();
		title.spriteName = title.spriteName + BLDataShare.Instance.suffix;
		title.MakePixelPerfect();
		// A default of 1 means music and sound start on when nothing has been stored yet.
		int musicStatus = PlayerPrefs.GetInt("PREFS_MUSIC_STATUS", 1);
		int soundStatus = PlayerPrefs.GetInt("PREFS_SOUND_STATUS", 1);
		setMusicStatus(musicStatus);
		setSoundStatus(soundStatus);
		musicTitle.Text = Localization.instance.Get("Music");
		soundTitle.Text = Localization.instance.Get("Sound");
		musicOnTxt.Text = Localization.instance.Get("ON");
		musicOffTxt.Text = Localization.instance.Get("OFF");
		soundOnTxt.Text = Localization.instance.Get("ON");
		soundOffTxt.Text = Localization.instance.Get("OFF");
		contactLabel.Text = Localization.instance.Get("Contact us");
		// The version label joins the localized word for About and the app version with a space.
		versionLabel.Text = Localization.instance.Get("About") + " " + DDAplication.getAppVersion();
		musicTitle.Update();
		soundTitle.Update();
		musicOnTxt.Update();
		musicOffTxt.Update();
		soundOnTxt.Update();
		soundOffTxt.Update();
		contactLabel.Update();
		versionLabel.Update();
		// Close-button sprites get the suffix once for each Start, so each new popup instance
		// starts from the prefab's unsuffixed names.
		this.transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite = this.transform.Find("closeButton2").GetComponent<UIImageButton>().normalSprite + BLDataShare.Instance.suffix;
		this.transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite = this.transform.Find("closeButton2").GetComponent<UIImageButton>().hoverSprite + BLDataShare.Instance.suffix;
		this.transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite = this.transform.Find("closeButton2").GetComponent<UIImageButton>().pressedSprite + BLDataShare.Instance.suffix;
		this.transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName = this.transform.Find("closeButton2").GetComponentInChildren<UISprite>().spriteName + BLDataShare.Instance.suffix;
		this.transform.Find("closeButton2").GetComponentInChildren<UISprite>().MakePixelPerfect();
    }
    void Update () {

    }
	
	/// <summary>
	/// Only 0 counts as off, and any other value counts as on. At 0 the On background shows san_1
	/// and the Off background san_2, and any other value swaps them. The music volume is set on the
	/// AudioSource of the GameObject named Init, which must exist.
	/// </summary>
	public void setMusicStatus(int status){
		PlayerPrefs.SetInt("PREFS_MUSIC_STATUS", status);
		PlayerPrefs.Save();
		musicOnBg.spriteName = (status == 0 ? "san_1" : "san_2");
		musicOffBg.spriteName = (status == 0 ? "san_2" : "san_1");
		GameObject init = GameObject.Find("Init");
		init.GetComponent<AudioSource>().volume = (status == 0 ? 0 : 1);
	}
	
	/// <summary>
	/// Same sprite swap as music, but the volume goes to NGUITools.soundVolume, which covers
	/// interface sounds rather than the Init audio source.
	/// </summary>
	public void setSoundStatus(int status){
		PlayerPrefs.SetInt("PREFS_SOUND_STATUS", status);
		PlayerPrefs.Save();
		soundOnBg.spriteName = (status == 0 ? "san_1" : "san_2");
		soundOffBg.spriteName = (status == 0 ? "san_2" : "san_1");
		NGUITools.soundVolume = (status == 0 ? 0 : 1);
	}
}
