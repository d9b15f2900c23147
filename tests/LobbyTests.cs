using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
	[Fact]
	public void SettingsTurnMusicOffOnTheLobbyAudio()
	{
		LoginToLobby();
		Click(Find("settingButton"));
		EngineHost.Run(2);
		GameObject setting = Tagged("settingViewTag");
		Assert.Equal("About 1.0.0", In<UISysFontLabel>(setting, "versionLabel").Text);

		Click(setting.transform.Find("musicOffBg").gameObject);
		Assert.Equal(0, PlayerPrefs.GetInt("PREFS_MUSIC_STATUS"));
		Assert.Equal(0, Find("Init").GetComponent<AudioSource>().volume);
		Assert.Equal("san_2", In<UISprite>(setting, "musicOffBg").spriteName);
	}
}
