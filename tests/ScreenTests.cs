/*
 * Drives the splash, title and game scenes with clicks, waits of game time and the ad agent's
 * events. Each test then checks what is shown, GlobalVars, the saved PlayerPrefs, and the lines
 * printed to Play.Output for sound, reminders, the ad agent and the store.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The splash and title screens, the daily bonus and its reminder, Play, More Games, the options,
/// Quit and pausing, each through the scenes as the start program builds them.
/// </summary>
public class ScreenTests
{
	static void PressPlayOnTheFirstPlay()
	{
		Play.Defaults();
		// FirstTime 1 marks the first play, which the tests below expect to lead to the First Play
		// offer once Play is clicked.
		GlobalVars.FirstTime = 1;
		Play.Open("Title Screen");
		Player.Wait(1.1f);
		Assert.True(Player.Click("Play"));
	}

	[Fact]
	public void SplashFadesInHoldsFadesOutThenLoadsTheTitle()
	{
		Play.Defaults();
		GlobalVars.Tickets = 777;
		// 777 is saved while 1 is left in memory, and Open is told not to save. Seeing 777 after
		// the splash therefore shows the saved value was loaded.
		GlobalVars.Save();
		GlobalVars.Tickets = 1;
		Play.Open("Splash", save: false);
		CanvasGroup logo = Play.Find<CanvasGroup>("LANVANIASplash");

		// The waits add to the 0.04 seconds Open already ran. The logo is fully in at about 1.04
		// s, still held at 7.94 s, part way through fading at 8.54 s, and replaced by the title by
		// 9.14 s.
		Player.Wait(1f);
		Assert.Equal(1f, logo.alpha);
		Player.Wait(6.9f);
		Assert.Equal(1f, logo.alpha);
		Player.Wait(0.6f);
		Assert.InRange(logo.alpha, 0.01f, 0.99f);
		Player.Wait(0.6f);

		Assert.True(Play.Shown("Title Screen"));
		Assert.Equal(777, GlobalVars.Tickets);
		Assert.Contains("ad agent: start", Play.Output.ToString());
	}

	[Fact]
	public void TitleShowsBalanceYearVersionPortraitsAndTitleMusic()
	{
		Play.Defaults();
		Play.Open("Title Screen");

		Player.Wait(2.1f);

		Assert.Equal("50,000", Play.Find<RSText>("Tickets").Line1.text);
		Assert.Contains(", " + DateTime.Now.Year + " ", Play.Find<Text>("Copyright").text);
		Assert.Equal("Version 1.0", Play.Find<Text>("VersionText").text);
		// After 2.1 seconds the portraits sit at these anchored x positions and the title is at a
		// scale of 1.
		Assert.Equal(-109f, Play.Find<RectTransform>("PersonAImage").anchoredPosition.x);
		Assert.Equal(150f, Play.Find<RectTransform>("PersonBImage").anchoredPosition.x);
		Assert.Equal(1f, Play.Find<Transform>("Title").localScale.x);
		Assert.Contains("heard: TitleMusic (loop", Play.Output.ToString());
		Assert.True(Play.Find<AudioSource>("Title Screen").isPlaying);
	}

	[Fact]
	public void TitleMusicStopsWhenMusicIsOff()
	{
		Play.Defaults();
		GlobalVars.Music = 0;
		Play.Open("Title Screen");

		Assert.False(Play.Find<AudioSource>("Title Screen").isPlaying);
	}

	[Fact]
	public void DailyBonusOnTheTitleAddsTwentyThousandAndSaves()
	{
		Play.Defaults();
		// MinValue makes the daily bonus due as soon as the scene opens.
		GlobalVars.NextDailyBonusTimeStamp = DateTime.MinValue;
		Play.Open("Title Screen");
		Player.Wait(0.1f);

		Assert.Equal("Daily Bonus", Play.Find<RSText>("Title").Line1.text);
		// The daily bonus box shows only the collect button.
		Assert.False(Play.Shown("CancelButton"));
		Assert.True(Player.Click("OKButton"));

		// 70000 is the 50000 from Defaults plus the 20000 bonus. The saved Tickets match, so
		// collecting also saves.
		Assert.Equal(70000, GlobalVars.Tickets);
		Assert.Equal(70000, PlayerPrefs.GetInt("Tickets"));
		// The next bonus is twenty hours on, so a moment later the countdown reads 19:59 and some
		// seconds. Reminder #1 is cancelled and then scheduled for the new time.
		Assert.StartsWith("Next Bonus In: 19:59:", Play.Find<Text>("NextBonusText").text);
		Assert.EndsWith("cancelled: #1\nscheduled: #1 at " + GlobalVars.NextDailyBonusTimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + " \"Daily Bonus\": Your daily bonus of 20,000 is ready to collect!\n", Play.Output.ToString());
	}

	[Fact]
	public void DailyBonusOnTheGameScreenSchedulesOneReminderForTheNextBonus()
	{
		Play.Defaults();
		GlobalVars.NextDailyBonusTimeStamp = DateTime.MinValue;
		Play.Open("Game");
		// next is read once the scene has opened and the box is showing, before the bonus is
		// collected.
		string next = GlobalVars.NextDailyBonusTimeStamp.ToString("yyyy-MM-dd HH:mm:ss");
		Player.Wait(0.1f);

		Assert.True(Player.Click("OKButton"));
		Player.Wait(1.1f);

		string[] lines = Play.Output.ToString().Split('\n');
		Assert.Equal(70000, GlobalVars.Tickets);
		Assert.True(GlobalVars.NextDailyBonusTimeStamp > DateTime.Now.AddHours(19.9));
		// Exactly two schedulings of reminder #1 are made for that time, and each scheduling of #1
		// comes with a cancel of #1.
		Assert.Equal(2, lines.Count(l => l.StartsWith("scheduled: #1 at " + next + " \"Daily Bonus\"")));
		Assert.Equal(lines.Count(l => l.StartsWith("scheduled: #1")), lines.Count(l => l.StartsWith("cancelled: #1")));
	}

	[Fact]
	public void FirstPlayCollectPaysTheVideoBonusThenLoadsTheGame()
	{
		PressPlayOnTheFirstPlay();
		Assert.Contains("stopped: TitleMusic", Play.Output.ToString());
		Assert.Equal("First Play", Play.Find<RSText>("Title").Line1.text);
		Assert.True(Player.Click("OKButton"));
		Player.Wait(1.1f);

		// 75000 is 50000 plus the 25000 first-play bonus, and FirstTime is saved as 0.
		Assert.Equal(75000, GlobalVars.Tickets);
		Assert.Equal(0, PlayerPrefs.GetInt("FirstTime"));
		Assert.True(Play.Shown("Game"));
	}

	[Fact]
	public void FirstPlaySkipGoesStraightOnWithoutTheBonus()
	{
		PressPlayOnTheFirstPlay();
		Assert.True(Player.Click("CancelButton"));
		Player.Wait(1.1f);

		Assert.Equal(50000, GlobalVars.Tickets);
		// FirstTime stays 1 after a skip, and no tickets are added.
		Assert.Equal(1, GlobalVars.FirstTime);
		Assert.True(Play.Shown("Game"));
	}

	[Fact]
	public void FirstPlayAdClosedBeforeItsRewardGoesOnWithoutTheBonus()
	{
		PressPlayOnTheFirstPlay();
		// The reward event is held back during the click, so the bonus is never granted and play
		// goes on as it does after a skip.
		Play.CollectAndCloseTheAdEarly();
		Player.Wait(1.1f);

		Assert.Equal(50000, GlobalVars.Tickets);
		Assert.Equal(1, GlobalVars.FirstTime);
		Assert.True(Play.Shown("Game"));
	}

	[Fact]
	public void TitleWaitsForPlayWhenTheVideoFailsToStart()
	{
		Play.Defaults();
		Play.Open("Title Screen");

		// Raises the ad agent's init-failure event by hand. The title must then stay fully shown
		// and still respond to Play.
		SupersonicEvents.onRewardedVideoInitFailEvent(new SupersonicError());
		Player.Wait(2.1f);

		Assert.True(Play.Shown("Title Screen"));
		Assert.Equal(1f, Play.Find<CanvasGroup>("Screen").alpha);
		Assert.True(Player.Click("Play"));
		Player.Wait(1.1f);
		Assert.True(Play.Shown("Game"));
	}

	[Fact]
	public void MoreGamesOpensTheStoreFromTitleAndOptions()
	{
		Play.Defaults();
		Play.Open("Title Screen");
		Player.Wait(1.1f);

		Player.Click("MoreGames");
		Player.Click("Options");
		Player.Wait(1.1f);
		Player.Click("MoreGames");

		// The title's button and the options' button open the same store page, one printed line
		// each.
		Assert.Equal(2, Play.Output.ToString().Split('\n').Count(l => l == "opened: market://search?q=pub:MiroLio LLC"));
	}

	[Fact]
	public void OptionsOnTheTitleChangePortraitsAndMusicAndSaveCloses()
	{
		Play.Defaults();
		Play.Open("Title Screen");
		Player.Wait(1.1f);
		Player.Click("Options");
		Player.Wait(1.1f);

		// Each click flips a setting: Males swaps the portraits to the cowboys, and Music and
		// SoundEffects turn off. Save then writes People 1, Music 0 and Sound 0 and closes the
		// options.
		Player.Click("Males");
		Player.Click("Music");
		Player.Click("SoundEffects");
		Assert.True(Player.Click("Save"));
		Player.Wait(1.1f);

		// The two portraits may come in either order, so the names are sorted before the check.
		string[] portraits = { Play.Find<Image>("PersonAImage").sprite.name, Play.Find<Image>("PersonBImage").sprite.name };
		Assert.Equal(new[] { "Cowboy1", "Cowboy2" }, portraits.OrderBy(p => p));
		Assert.Contains("stopped: TitleMusic", Play.Output.ToString());
		Assert.Equal(new[] { 1, 0, 0 }, new[] { PlayerPrefs.GetInt("People"), PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("Sound") });
		Assert.False(Play.Shown("OptionsScreen(Clone)"));
	}

	[Fact]
	public void OptionsInTheGameSilenceAmbientSoundAndReelMusic()
	{
		Play.Defaults();
		Play.Open("Game");
		Player.Click("Options");
		Player.Wait(1.1f);

		Player.Click("SoundEffects");
		Player.Click("Music");
		Player.Click("Save");
		Player.Wait(1.1f);
		// After a spin, both the ambient source and the Game object's source must be at volume 0.
		Player.Click("ButtonSpin");

		Assert.Equal(0f, Play.Find<AudioSource>("AmbientSound").volume);
		Assert.Equal(0f, Play.Find<AudioSource>("Game").volume);
	}

	[Fact]
	public void QuitGoesBackToTheTitle()
	{
		Play.Defaults();
		Play.Open("Game");

		// No game time passes after the click before the scenes are checked.
		Player.Click("Quit");

		Assert.True(Play.Shown("Title Screen"));
		Assert.False(Play.Shown("Game"));
	}

	[Fact]
	public void PauseAndResumeTellTheAdAgent()
	{
		Play.Defaults();
		Play.Open("Title Screen");

		// Pausing and then resuming must reach the ad agent as consecutive onPause and onResume
		// lines.
		Player.Pause(true);
		Player.Pause(false);

		Assert.Contains("ad agent: onPause\nad agent: onResume", Play.Output.ToString());
	}
}
