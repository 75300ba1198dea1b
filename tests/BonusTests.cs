/*
 * Drives the lasso mini-game and the ad bonus through the Game scene as a player would, with
 * clicks and waits of game time, then checks GlobalVars, what is shown and private fields read by
 * reflection. Each test starts from Play.Defaults, so tickets begin at 50000 and the bet at 3
 * unless a test sets them before opening the scene.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The lasso mini-game and the ad bonus, with the prize rules they rest on.
/// </summary>
public class BonusTests
{
	/// <summary>
	/// Find takes the last live object with the name, so a copy made later wins over an earlier
	/// object of the same name.
	/// </summary>
	static GameController Game
	{
		get { return Play.Find<GameController>("Game"); }
	}

	static MiniGame Mini
	{
		get { return Play.Find<MiniGame>("Minigame"); }
	}

	static void LassoUntilTheRoundEnds()
	{
		// At most 40 presses. Each press waits up to 20 seconds of game time for the button to
		// come back or the round to close, and WaitFor fails the test if neither happens.
		for (int tries = 0; tries < 40 && Play.Shown("Minigame"); tries++)
		{
			Play.WaitFor(() => Play.Shown("ButtonLasso") || !Play.Shown("Minigame"));
			Player.Click("ButtonLasso");
		}
		Assert.False(Play.Shown("Minigame"));
	}

	/// <summary>
	/// Seed 103 lands the mini-game symbol at bet 1; gives the steers' prizes.
	/// </summary>
	static int[] SpinIntoTheLassoRound()
	{
		Play.Defaults();
		GlobalVars.Bet = 1;
		Play.Open("Game", 103);
		Player.Click("ButtonSpin");
		Play.WaitFor(() => Play.Shown("ButtonLasso"));
		// SteerAmount is private, so it is read by reflection, before any steer is caught.
		return Play.Get<int[]>(Mini, "SteerAmount");
	}

	/// <summary>
	/// A spin once five minutes of play have passed, with a video available, ends in the offer.
	/// </summary>
	static void SpinWithTheAdTimerRunOut()
	{
		Play.Defaults();
		Play.Open("Game", 2);
		Supersonic.Agent.initRewardedVideo("test", "player");
		// A stamp one second in the past means the ad timer has already run out when the spin
		// ends.
		GlobalVars.NextAdTimeStamp = DateTime.Now.AddSeconds(-1);
		Player.Click("ButtonSpin");
		// The box is a prefab copy, so its name has (Clone) added to it.
		Play.WaitFor(() => Play.Shown("MessageBox(Clone)"));
		Assert.Equal("Get a Reward", Play.Find<RSText>("Title").Line1.text);
		Player.Wait(0.1f);
	}

	[Fact]
	public void MiniGameSymbolOpensTheLassoRoundWhichPaysWhatWasCaught()
	{
		int[] prizes = SpinIntoTheLassoRound();
		Assert.Equal("Press Lasso", Mini.Line1.Line1.text);
		Assert.False(Play.Shown("ButtonSpin"));

		Player.Click("ButtonLasso");
		Assert.Contains("heard: Whip", Play.Output.ToString());
		Play.WaitFor(() => Play.Shown("ButtonLasso"));
		Vector3 steer = Mini.Steers[Play.Get<int>(Mini, "CurrentSteer")].transform.localPosition;
		Transform lasso = Play.Find<Transform>("Lasso(Clone)");
		// The lasso lands 20 units above the steer it was thrown at. The rope's far end, index 1,
		// sits on the lasso's world position.
		Assert.Equal(new Vector3(steer.x, steer.y + 20f).ToString(), lasso.localPosition.ToString());
		Assert.Equal(lasso.position.ToString(), Play.Find<LineRenderer>("LassoRope").GetPosition(1).ToString());
		Assert.True(Play.Shown("Smoke(Clone)"));
		Player.Wait(4.1f);
		Assert.False(Play.Shown("Smoke(Clone)"));
		LassoUntilTheRoundEnds();
		Player.Wait(1.1f);

		bool[] caught = Play.Get<bool[]>(Mini, "SteerCaught");
		// 49995 is the 50000 from Defaults less 5 for the spin at bet 1; the ad test shows 15 at
		// bet 3. Only the prizes of caught steers are added.
		Assert.Equal(49995 + prizes.Where((p, i) => caught[i]).Sum(), GlobalVars.Tickets);
		Assert.False(Play.Find<LineRenderer>("LassoRope").enabled);
		Assert.True(Play.Shown("ButtonSpin"));
	}

	[Fact]
	public void PressingLassoAtOnceLeavesEachCaughtSteerShowingItsFullPrize()
	{
		int[] prizes = SpinIntoTheLassoRound();

		LassoUntilTheRoundEnds();

		bool[] caught = Play.Get<bool[]>(Mini, "SteerCaught");
		Assert.Contains(true, caught);
		for (int i = 0; i < 12; i++)
		{
			if (caught[i])
			{
				Assert.Equal(prizes[i].ToString("N0"), Mini.SteersAmounts[i].text);
			}
		}
	}

	[Fact]
	public void MiniGamePrizesAreSixLowThreeUpperThreeGrandTimesTheBet()
	{
		Play.Defaults();
		GlobalVars.Bet = 3;
		Play.Open("Game");

		Mini.Begin(win => { });

		int[] prizes = Play.Get<int[]>(Mini, "SteerAmount");
		// At bet 3 every prize is a multiple of 15 from 15 to 180, which is 5 to 60 times the bet.
		// At least six prizes are at most 45, and at least six are at least 30.
		Assert.All(prizes, p => Assert.True(p % 15 == 0 && p >= 15 && p <= 180));
		Assert.True(prizes.Count(p => p <= 45) >= 6);
		Assert.True(prizes.Count(p => p >= 30) >= 6);
	}

	[Fact]
	public void AdRewardAfterFiveMinutesPlaysTheVideoThenThePickedBullPays()
	{
		SpinWithTheAdTimerRunOut();
		Player.Click("OKButton");
		string[] prizes = Play.Find<AdBonusGame>("AdBonus").PrizeText.Select(t => t.text).ToArray();
		// The Pick buttons are numbered from 1 in the order of PrizeText, so the index of 25,000
		// plus one picks that bull.
		Player.Click("Pick" + (Array.IndexOf(prizes, "25,000") + 1));
		Player.Wait(4.1f);

		Assert.Contains("ad agent: showRewardedVideo DefaultRewardedVideo", Play.Output.ToString());
		Assert.Equal(new[] { "10,000", "25,000", "Minigame" }, prizes.OrderBy(p => p, StringComparer.Ordinal));
		// The spin at bet 3 takes 15 off the 50000 before the 25000 prize is added.
		Assert.Equal(49985 + 25000, GlobalVars.Tickets);
		Assert.False(Play.Shown("BonusUI"));
		Assert.True(Play.Find<Button>("ButtonSpin").interactable);
	}

	[Fact]
	public void SkippingTheAdRewardWaitsAnotherFiveMinutes()
	{
		SpinWithTheAdTimerRunOut();
		Player.Click("CancelButton");

		// 4.9 minutes rather than 5 leaves room for the time the test itself takes to run.
		Assert.True(GlobalVars.NextAdTimeStamp > DateTime.Now.AddMinutes(4.9));
		Assert.False(Play.Shown("BonusUI"));
		Assert.True(Play.Find<Button>("ButtonSpin").interactable);
	}

	[Fact]
	public void AdRewardVideoClosedBeforeItsRewardGoesOnAsSkipDoes()
	{
		SpinWithTheAdTimerRunOut();
		Play.CollectAndCloseTheAdEarly();

		Assert.True(GlobalVars.NextAdTimeStamp > DateTime.Now.AddMinutes(4.9));
		Assert.True(Play.Find<Button>("ButtonSpin").interactable);
	}

	[Fact]
	public void MiniGamePrizePlaysAtBetTwentyFiveThenTheBetComesBack()
	{
		Play.Defaults();
		Play.Open("Game");

		// DONE_AdBonus(-1) starts the mini-game prize. The bet is 25 for the round, so every steer
		// pays a multiple of 125, which is 5 times that bet; afterwards the bet goes back to the 3
		// set by Defaults.
		Game.DONE_AdBonus(-1);
		Assert.Equal(25, GlobalVars.Bet);
		Assert.All(Play.Get<int[]>(Mini, "SteerAmount"), p => Assert.Equal(0, p % 125));
		Player.Wait(0.1f);
		LassoUntilTheRoundEnds();

		Assert.Equal(3, GlobalVars.Bet);
	}
}
