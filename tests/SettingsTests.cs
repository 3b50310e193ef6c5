/*
 * Drives the settings UI as a player would and checks the effect at once. Host.Run sends clicks,
 * keys and waits to the main menu or to level01, reached through Level. The tests then read
 * Session, GlobalSetup, Unity's quality, audio and screen state, and what EngineHost drew. A
 * second World.Menu(false) call checks that each choice survives a reload of the menu. Static
 * state a test changes, such as the allowed languages or an event handler, is restored in a
 * finally block.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Settings, from the main menu's corner buttons and Options, and the in-game menu.</summary>
public class SettingsTests
{
	/// <summary>level01 as a new profile reaches it from the menu: Singleplayer, then Play in the difficulty popup.</summary>
	static void Level()
	{
		// The 3 second wait lets the level load before its scene name is checked.
		Host.Run("click Singleplayer", "click playButton", "wait 3");
		Assert.Equal("level01", Application.loadedLevelName);
	}

	[Fact]
	public void I1_ThePickerOffersOnlyAllowedLanguagesAndTheChoiceIsFollowed()
	{
		World.Menu();
		// The counter is attached to the static onLanguageChange event. The finally block detaches
		// it, so a failed click cannot leave the handler in place for other tests.
		int relocalized = 0;
		GuiBase.OnLanguageChange count = () => relocalized++;
		GuiBase.onLanguageChange += count;
		try
		{
			Host.Run("click Language");
			// The picker shows each allowed language as a button, so Chinese is absent from the
			// default set.
			Assert.True(Host.Shown("English") && Host.Shown("Russian") && Host.Shown("Latvian"));
			Assert.False(Host.Shown("Chinese"));
			Host.Run("click Latvian");
		}
		finally
		{
			GuiBase.onLanguageChange -= count;
		}
		// Choosing a language closes the picker.
		Assert.Null(World.Open<LanguagePickerPopup>());
		Assert.Equal(Language.Latvian, Session.CurrentLanguage);
		// Latvian has no voices in the build: the audio falls back to Russian.
		Assert.Equal(Language.Russian, Session.CurrentAudioLanguage);
		Assert.Equal("Latvian", Localization.language);
		// One choice raises the language change exactly once.
		Assert.Equal(1, relocalized);
		Assert.Equal("Latvian", World.Open<CustomLanguageButton>().icon.spriteName);
	}

	[Fact]
	public void WithTwoAllowedLanguagesTheFlagCyclesWithoutThePickerAndWrapsAround()
	{
		// AllowedLanguages is static, so the original list is kept and put back in finally.
		var allowed = GlobalSetup.AllowedLanguages;
		GlobalSetup.AllowedLanguages = new List<Language> { Language.English, Language.Russian };
		try
		{
			World.Menu();
			// With two languages allowed, a click switches straight to the other one and no picker
			// opens. A second click wraps from Russian back to English.
			Host.Run("click Language");
			Assert.Null(World.Open<LanguagePickerPopup>());
			Assert.Equal(Language.Russian, Session.CurrentLanguage);
			Assert.Equal(Language.Russian, Session.CurrentAudioLanguage);
			Host.Run("click Language");
			Assert.Equal(Language.English, Session.CurrentLanguage);
			Assert.Equal("English", World.Open<CustomLanguageButton>().icon.spriteName);
		}
		finally
		{
			GlobalSetup.AllowedLanguages = allowed;
		}
	}

	[Fact]
	public void I1_ARestartKeepsTheWholeLanguageAndTheChatRoomFollowsAChange()
	{
		using (new Server())
		{
			// Devices "a" and "b" are separate profiles. The start with true and "a" keeps device
			// a's data, so the Latvian choice comes back from its stored settings.
			Accounts.Start(device: "a");
			Host.Run("click Language", "click Latvian");
			Accounts.Start(true, "a");
			Assert.Equal(Language.Latvian, Session.CurrentLanguage);
			Assert.Equal(Language.Russian, Session.CurrentAudioLanguage);
			Assert.Equal("Latvian", World.Open<CustomLanguageButton>().icon.spriteName);

			// English chosen while chatting: the next message goes to the English room.
			Host.Run("click JoinChat", "wait 2", "click Language", "click English", "wait 2", "key Return", "type labdien", "key Return", "wait 2");
			// A second device that joins the chat afterwards sees device a's message, which was
			// sent after the switch to English.
			Accounts.Start(device: "b");
			Host.Run("click JoinChat", "wait 2");
			Assert.Contains("labdien", World.Open<ChatWindow>().textList.GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void I2_TheQualityChoiceAndAutodetectAreAppliedAndKept()
	{
		World.Menu();
		// A fresh profile starts with quality autotune on.
		Assert.True(QualityDetection.IsAutotuneQuality());
		// Quality is forced to level 0 first, so a Highest reading afterwards can only come from
		// the popup's Accept.
		QualitySettings.SetQualityLevel(0, false);
		// Autodetect is unticked before Highest is picked, so the manual choice sticks and
		// autotune reads false.
		Host.Run("click Options", "click Quality", "click AutodetectQuality", "click Highest", "click AcceptQuality");
		Assert.Equal((int)Quality.Highest, QualitySettings.GetQualityLevel());
		Assert.False(QualityDetection.IsAutotuneQuality());

		// Resetting to 0 again before the reload shows that the menu start reapplies the stored
		// Highest.
		QualitySettings.SetQualityLevel(0, false);
		World.Menu(false);
		Assert.Equal((int)Quality.Highest, QualitySettings.GetQualityLevel());
		Host.Run("click Options", "click Quality");
		// The drawn output shows the autodetect toggle unticked and Highest selected.
		Assert.Contains("toggle: [ ] AutodetectQuality", EngineHost.Drawn);
		Assert.Contains("selected: Highest", EngineHost.Drawn);
	}

	[Fact]
	public void I3_AReboundKeyHoldsInTheNextRunAndTheShortcutsSettingIsKept()
	{
		World.Menu();
		// Clicking the Spell1 entry waits for a key, and Q replaces Alpha1.
		Host.Run("click Options", "click Key bindings", "click Spell1: Alpha1", "key Q", "click Done");
		Assert.Null(World.Open<KeyboardSettingsPopup>());
		Assert.Equal("Q", cInput.GetText("Spell1"));

		World.Menu(false);
		Assert.Equal("Q", cInput.GetText("Spell1"));
		// Spell2 keeps Alpha2, so only the rebound action changed.
		Assert.Equal("Alpha2", cInput.GetText("Spell2"));

		Level();
		Assert.True(GuiBase.ShowShortcuts);
		// The spell buttons' hints show the bound keys while shortcuts are on.
		var hint = GameObject.Find("SpawnHero").transform.FindChild("Shortcut").gameObject;
		Assert.True(hint.activeInHierarchy);
		Assert.Equal("Q", hint.GetComponent<UILabel>().text);
		// Turning shortcuts off in the in-game config hides the hint at once, and the setting
		// holds after the menu reloads.
		Host.Run("click ConfigButton", "click ShortcutsCheckbox", "click Close");
		Assert.False(GuiBase.ShowShortcuts);
		Assert.False(hint.activeInHierarchy);
		World.Menu(false);
		Assert.False(GuiBase.ShowShortcuts);
	}

	[Fact]
	public void I4_VolumesAndMuteApplyAndAreKept()
	{
		World.Menu();
		Level();
		// Music gets two LeftArrow presses and ends at 0.75. Sounds get one press and end at
		// 0.875.
		Host.Run("click ConfigButton", "click volume", "key LeftArrow", "key LeftArrow", "click genericVolume", "key LeftArrow", "click Close");
		Assert.Equal(0.75f, UIUtils.GetMusicVolume());
		Assert.Equal(0.875f, UIUtils.GetSoundsVolume());
		// The sounds volume drives AudioListener.volume, while the music volume sits on the Music
		// source.
		Assert.Equal(0.875f, AudioListener.volume);
		Assert.Equal(0.75f, UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "Music").volume);

		var sound = UnityEngine.Object.FindObjectOfType<BottomPanel>().SoundOnOffButton;
		// Muting sets the listener to 0 and swaps the button sprite to sound-off. The mute
		// survives a reload.
		Host.Run("click SoundOnOffButton");
		Assert.True(UIUtils.IsSoundMuted());
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound-off", sound.tweenTarget.GetComponent<UISprite>().spriteName);

		World.Menu(false);
		Assert.True(UIUtils.IsSoundMuted());
		Assert.Equal(0f, AudioListener.volume);
		// Unmuting from the menu's Sound button brings back the stored 0.875 and leaves music at
		// 0.75.
		Host.Run("click Sound");
		Assert.False(UIUtils.IsSoundMuted());
		Assert.Equal(0.875f, AudioListener.volume);
		Assert.Equal(0.75f, UIUtils.GetMusicVolume());
	}

	[Fact]
	public void I5_FullscreenTakesTheDisplaySizeAndTheInterfaceRescales()
	{
		World.Menu();
		Assert.Equal(1f, GuiBase.resizeKoef);
		Host.Run("click Fullscreen");
		Assert.True(Utils.IsFullscreen());
		Assert.Equal(1920, Screen.width);
		// Fullscreen takes the 1920 display width, and the scale of 1.5 equals 1920 / 1280. The
		// centre panel is scaled by that factor.
		Assert.Equal(1.5f, GuiBase.resizeKoef);
		Assert.Equal(1.5f, GuiBase.PanelCenter.transform.localScale.x);
		// The button label now offers the way back, so it reads Windowed.
		Assert.Equal("Windowed", GameObject.Find("Fullscreen").GetComponentInChildren<UILabel>().text);

		Host.Run("click Fullscreen");
		Assert.False(Utils.IsFullscreen());
		Assert.Equal(1280, Screen.width);
		Assert.Equal(1f, GuiBase.resizeKoef);

		// In a level, the bottom panel's button does the same.
		Level();
		Host.Run("click MaximizeMinimizeButton");
		Assert.Equal(1.5f, GuiBase.resizeKoef);
		Assert.Equal(1.5f, GuiBase.PanelCenter.transform.localScale.x);
		// While maximized, the level's button shows the minimize sprite. It flips back to maximize
		// together with the scale.
		Assert.Equal("minimize", GameObject.Find("BackgroundMinMax").GetComponent<UISprite>().spriteName);
		Host.Run("click MaximizeMinimizeButton");
		Assert.Equal(1f, GuiBase.PanelCenter.transform.localScale.x);
		Assert.Equal("maximize", GameObject.Find("BackgroundMinMax").GetComponent<UISprite>().spriteName);
	}
}
