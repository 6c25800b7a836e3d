/*
 * Drives the menu scene: each test opens level 0 after Play's reset, uses the drawn buttons or
 * Escape, and checks the saved settings, the drawn art and the logged requests.
 */
using UnityEngine;
using Xunit;

public class MenuJobs : Play
{
	[Fact]
	public void menu_start()
	{
		Open(0);
		Assert.Equal("True", PlayerPrefs.GetString("MusicOn"));
		Assert.Equal("True", PlayerPrefs.GetString("SoundOn"));
		Assert.Equal(-1, Screen.sleepTimeout);
		Assert.All(new[] { "title", "start", "musicOn", "soundOn", "more", "rate", "share" }, art => Assert.True(Shows(art), art));
		Screen.width = 720;
		Screen.height = 1280;
		Frame();
		// At 720 × 1280 the start button sits at (259.2, 524.8) and measures 201.6 × 166.4.
		Assert.Contains(("button", new Rect(720 * 0.36f, 1280 * 0.41f, 720 * 0.28f, 1280 * 0.13f), "start"), Engine.screen);
	}

	[Fact]
	public void saved_False_settings_are_kept_at_start()
	{
		// Save writes the test file, and these values are what the menu must find and keep when it
		// opens.
		PlayerPrefs.SetString("MusicOn", "False");
		PlayerPrefs.SetString("SoundOn", "False");
		PlayerPrefs.Save();
		Open(0);
		Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
		Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));
		Assert.True(Shows("musicOff") && Shows("soundOff"));
	}

	[Fact]
	public void music_toggle()
	{
		Open(0);
		var music = GameObject.Find("MenuAudio");
		Press("musicOn");
		Frame();
		Assert.Equal("False", PlayerPrefs.GetString("MusicOn"));
		Assert.False(music.activeSelf);
		Press("musicOff");
		Frame();
		Assert.Equal("True", PlayerPrefs.GetString("MusicOn"));
		Assert.True(music.activeSelf);
	}

	[Fact]
	public void sound_toggle()
	{
		Open(0);
		Press("soundOn");
		Assert.Equal("False", PlayerPrefs.GetString("SoundOn"));
		Press("start");
		var heli = (AudioSource)GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource));
		Assert.False(heli.enabled);
		Fire();
		Assert.Contains("play: GunTT TTFire", Engine.log);
		Assert.DoesNotContain(Engine.log, e => e.StartsWith("sound:"));
		// The helicopter sound is back one frame after the pref is set directly, so the test
		// expects the setting to be read while playing, not only at start.
		PlayerPrefs.SetString("SoundOn", "True");
		Frame();
		Assert.True(heli.enabled);
	}

	[Fact]
	public void start_mission()
	{
		Open(0);
		Press("start");
		// GetRange fixes the order: the log entry, then banner hidden, then the interstitial, then
		// the level load.
		Assert.Equal(new[] { "log: Start here", "ad: banner hidden", "ad: interstitial shown", "level: 1" }, Engine.log.GetRange(0, 4));
		Assert.True(menu.isPlay);
		Assert.True(Shows("fire"));
	}

	[Fact]
	public void more_games()
	{
		Open(0);
		Press("more");
		Assert.Contains("open: https://play.google.com/store/apps/developer?id=RalteVo+Games", Engine.log);
	}

	[Fact]
	public void rate()
	{
		Open(0);
		Press("rate");
		Assert.Contains("open: market://details?id=com.raltevogames.pak.army.sniper", Engine.log);
	}

	[Fact]
	public void share()
	{
		Open(0);
		Press("share");
		Assert.Contains("share: Pak Army Sniper https://play.google.com/store/apps/details?id=com.raltevogames.pak.army.sniper", Engine.log);
	}

	[Fact]
	public void quit_dialog()
	{
		Open(0);
		// Each Escape toggles the quit dialog, which hides the start button. Noo closes it by the
		// next frame, and yess quits through Application.Quit, which sets Engine.quit.
		Escape();
		Assert.True(Shows("quit") && Shows("yess") && Shows("noo"));
		Assert.False(Shows("start"));
		Escape();
		Assert.True(Shows("start"));
		Escape();
		Press("noo");
		Frame();
		Assert.True(Shows("start"));
		Escape();
		Press("yess");
		Assert.True(Engine.quit);
	}
}
