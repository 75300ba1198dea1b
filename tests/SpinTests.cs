/*
 * Exercises the slot game by driving its scene: Play.Defaults resets the global state, Play.Open
 * loads "Game" with a seed, and Player clicks and waits stand in for a player. Most tests then
 * read GlobalVars.Tickets, UI text and the "heard:" lines in Play.Output. The rest call, set and
 * read GameController members by name to check single rules without spinning.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Spins, the big-win window, the bets, the short-of-tickets rules, auto-spin and spin till win, and
/// the payline table they rest on. The seeds fix the reels' draws for the spins below.
/// </summary>
public class SpinTests
{
	/// <summary>
	/// Looked up again on each read, so it always gives the controller of the scene opened most
	/// recently.
	/// </summary>
	static GameController Game
	{
		get { return Play.Find<GameController>("Game"); }
	}

	/// <summary>
	/// Each started spin logs one ReelsSpinMusic line, so this count works as a spin counter.
	/// </summary>
	static int SpinsHeard()
	{
		return Play.Output.ToString().Split('\n').Count(l => l.StartsWith("heard: ReelsSpinMusic"));
	}

	[Fact]
	public void SpinChargesFiveTimesTheBetAndCreditsTheLineWinShown()
	{
		Play.Defaults();
		Play.Open("Game", 1);

		Assert.True(Player.Click("ButtonSpin"));
		Player.Wait(1f);
		// The charge lands within a second. 49985 is 15 under the 50000 reached after the 15-coin
		// win, which makes the charge five times a bet of 3.
		Assert.Equal(49985, GlobalVars.Tickets);
		// The spin button turns interactable again once the reels stop; the extra second lets the
		// win be credited.
		Play.WaitFor(() => Play.Find<Button>("ButtonSpin").interactable);
		Player.Wait(1f);

		Assert.Equal("Line: 1 wins 15", Play.Find<Text>("WinText1").text);
		Assert.Equal(50000, GlobalVars.Tickets);
		Assert.Equal("50,000", Play.Find<Text>("TicketsText").text);
		Assert.Contains("heard: ReelsStopSound", Play.Output.ToString());
	}

	[Theory]
	[InlineData(1, "WildMale")]
	[InlineData(2, "WildFemale")]
	public void WildSymbolShowsTheSpriteForTheAudience(int people, string sprite)
	{
		Play.Defaults();
		GlobalVars.People = people;
		Play.Open("Game");

		Play.Call(Game, "UpdateReel", 7, 8);

		// The same call fills slot 8 with a different wild sprite depending on GlobalVars.People.
		Assert.Equal(sprite, Play.Get<GameObject[]>(Game, "ReelSpots")[8].GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void BigWinWindowCountsUpTheTotalThenCloses()
	{
		Play.Defaults();
		GlobalVars.Bet = 1;
		Play.Open("Game", 7);

		Player.Click("ButtonSpin");
		Play.WaitFor(() => Play.Shown("BigWinWindow"));
		Player.Wait(1.4f);

		Assert.Equal("BigWin", Play.Find<Image>("BigWinBackground").sprite.name);
		Assert.Equal("20", Play.Find<Text>("BigWinText1").text);
		Play.WaitFor(() => !Play.Shown("BigWinWindow"), 2f);
		Assert.True(Play.Find<Button>("ButtonSpin").interactable);
		// 50015 = 50000 - 5 (five times a bet of 1) + 20 won.
		Assert.Equal(50015, GlobalVars.Tickets);
	}

	[Theory]
	[InlineData(50, null)]
	[InlineData(51, "BigWin")]
	[InlineData(251, "HugeWin")]
	[InlineData(501, "EpicWin")]
	public void WinWindowTierIsOverTenFiftyAndAHundredTimesTheBet(int total, string background)
	{
		Play.Defaults();
		GlobalVars.Bet = 5;
		Play.Open("Game");
		// With a bet of 5, the thresholds 50, 250 and 500 are ten, fifty and a hundred times the
		// bet. The window needs a total strictly above each one, so a total of 50 shows nothing.
		Play.Set(Game, "TotalWin", total);

		bool shown = (bool)Play.Call(Game, "DisplayWinEffect");

		Assert.Equal(background != null, shown);
		// When no window is shown, the image keeps its own sprite name.
		Assert.Equal(background ?? "BigWinBackground", Play.Find<Image>("BigWinBackground").sprite.name);
	}

	[Fact]
	public void BetButtonsStepThroughTheirLaddersWithWrap()
	{
		Play.Defaults();
		GlobalVars.Bet = 1;
		Play.Open("Game");

		// A click that fails yields 0, which would break the expected ladder. The ladders are:
		// ButtonBet wraps from 25 to 1, RaiseBet wraps from 50 to 1, and LowerBet wraps from 1 to
		// 50.
		int[] bet = Enumerable.Range(0, 6).Select(i => Player.Click("ButtonBet") ? GlobalVars.Bet : 0).ToArray();
		int[] raise = Enumerable.Range(0, 7).Select(i => Player.Click("RaiseBet") ? GlobalVars.Bet : 0).ToArray();
		int[] lower = Enumerable.Range(0, 7).Select(i => Player.Click("LowerBet") ? GlobalVars.Bet : 0).ToArray();

		Assert.Equal(new[] { 2, 3, 5, 10, 25, 1 }, bet);
		Assert.Equal(new[] { 2, 3, 5, 10, 25, 50, 1 }, raise);
		Assert.Equal(new[] { 50, 25, 10, 5, 3, 2, 1 }, lower);
		// LowerBet left the bet at 1, so this click wraps it to 50, making a total bet of 250 = 5
		// × 50.
		Player.Click("LowerBet");
		Assert.Equal("Bet: 50", Play.Find<Text>("BetButtonText1").text);
		Assert.Equal("Total Bet: 250", Play.Find<Text>("TotalBetText").text);
		Assert.Equal("50", Play.Find<RSText>("BetText").Line1.text);
	}

	[Fact]
	public void SpinIsRefusedWhenTicketsCannotCoverFiveTimesTheBet()
	{
		Play.Defaults();
		GlobalVars.Tickets = 14;
		GlobalVars.Bet = 25;
		Play.Open("Game");
		// Disabled first so the assert below shows that the refused spin re-enables them.
		Play.Find<Button>("RaiseBet").interactable = false;
		Play.Find<Button>("LowerBet").interactable = false;

		Player.Click("ButtonSpin");

		// 100 is added to the 14 tickets, but 114 still can't cover 125 = 5 × 25. Nothing is
		// charged, the spin button turns off and no spin music plays.
		Assert.Equal(114, GlobalVars.Tickets);
		Assert.False(Play.Find<Button>("ButtonSpin").interactable);
		Assert.True(Play.Find<Button>("RaiseBet").interactable && Play.Find<Button>("LowerBet").interactable);
		Assert.Equal(0, SpinsHeard());
	}

	[Fact]
	public void BetThatWouldLeaveUnderAHundredTopsUpAHundredFirst()
	{
		Play.Defaults();
		GlobalVars.Tickets = 110;
		Play.Open("Game", 2);

		Player.Click("ButtonSpin");
		Player.Wait(1f);

		// 110 - 15 would leave 95, under 100, so 100 is added first: 110 + 100 - 15 = 195.
		Assert.Equal(195, GlobalVars.Tickets);
	}

	[Fact]
	public void AutoSpinStartsTheNextSpinWhileAffordable()
	{
		Play.Defaults();
		Play.Open("Game", 2);

		Player.Click("AutoSpin");
		Player.Click("ButtonSpin");
		Player.Wait(12f);

		Assert.True(SpinsHeard() >= 2);
		Assert.True(Play.Find<Toggle>("AutoSpin").isOn);
	}

	[Fact]
	public void AutoSpinTurnsOffWhenTheNextSpinIsNotAffordable()
	{
		Play.Defaults();
		GlobalVars.Bet = 25;
		GlobalVars.Tickets = 130;
		Play.Open("Game", 2);

		Player.Click("AutoSpin");
		Player.Click("ButtonSpin");
		Play.WaitFor(() => !Play.Find<Toggle>("AutoSpin").isOn);
		Player.Wait(3f);

		// 130 - 125 = 5 is under 100, so 100 is added first, leaving 105. That can't cover the
		// next 125, so auto-spin turns off after one spin.
		Assert.Equal(105, GlobalVars.Tickets);
		Assert.Equal(1, SpinsHeard());
		Assert.True(Play.Find<Button>("ButtonSpin").interactable);
	}

	[Fact]
	public void SpinToWinGivesFreeSpinsWithTheFlashingText()
	{
		Play.Defaults();
		GlobalVars.Bet = 1;
		Play.Open("Game", 5);

		Player.Click("ButtonSpin");
		Play.WaitFor(() => Play.Shown("SpinWinText"));
		Player.Wait(1f);
		int tickets = GlobalVars.Tickets;
		// The count is read once the text shows. The later free spin leaves it unchanged at 50000
		// - 5.
		Player.Wait(2f);

		Assert.Equal(2, SpinsHeard());
		Assert.Equal(49995, tickets);
		Assert.Equal(tickets, GlobalVars.Tickets);
		Assert.Contains("heard: Voice8", Play.Output.ToString());
		Assert.True(Play.Shown("SpinWinText"));
	}

	/// <summary>
	/// Strip positions are twice the symbol's index on its reel; odd positions are gaps. Reels 1
	/// and 2: 0 Bar3, 2 Bar2, 4 RedSeven, 6 Bar1. Reel 3: 0 MiniGame, 4 RodeoWild, 6 Bar1, 8 Wild,
	/// 14 RedSeven, 20 SpinToWin.
	/// </summary>
	[Theory]
	[InlineData(1, 0, 0, 8, 2, 160, false, false)]
	[InlineData(1, 2, 2, 4, 2, 40, false, false)]
	[InlineData(1, 6, 6, 6, 1, 10, false, false)]
	[InlineData(1, 0, 2, 6, 1, 5, false, false)]
	[InlineData(1, 4, 4, 14, 1, 250, false, false)]
	[InlineData(1, 4, 4, 14, 2, 500, false, false)]
	[InlineData(1, 4, 4, 14, 3, 1000, false, false)]
	[InlineData(1, 4, 4, 14, 5, 1250, false, false)]
	[InlineData(1, 4, 4, 8, 1, 500, false, false)]
	[InlineData(1, 4, 4, 8, 2, 1000, false, false)]
	[InlineData(1, 4, 4, 8, 3, 2500, false, false)]
	[InlineData(1, 4, 4, 8, 10, 5000, false, false)]
	[InlineData(1, 4, 6, 8, 1, 4, false, false)]
	[InlineData(1, 4, 6, 4, 1, 2, false, false)]
	[InlineData(1, 1, 2, 6, 1, 0, false, false)]
	[InlineData(2, 5, 5, 5, 1, 10, false, false)]
	[InlineData(3, 7, 7, 7, 1, 10, false, false)]
	[InlineData(4, 5, 6, 7, 1, 10, false, false)]
	[InlineData(5, 7, 6, 5, 1, 10, false, false)]
	[InlineData(1, 0, 0, 0, 1, 0, true, false)]
	[InlineData(2, 25, 25, 25, 1, 0, false, false)]
	[InlineData(1, 1, 1, 20, 1, 0, false, true)]
	public void PaylineTable(int line, int reel1, int reel2, int reel3, int bet, int coins, bool miniGame, bool spinTillWin)
	{
		Play.Defaults();
		GlobalVars.Bet = bet;
		Play.Open("Game");
		Play.Set(Game, "Reel1", reel1);
		Play.Set(Game, "Reel2", reel2);
		Play.Set(Game, "Reel3", reel3);

		// Payouts are not proportional to the bet. For example, three RedSevens (4, 4, 14) pay
		// 250, 500, 1000 and 1250 at bets 1, 2, 3 and 5.
		Play.Call(Game, "CheckWin", line, false);

		Assert.Equal(coins, Play.Get<int>(Game, "WinCoins"));
		Assert.Equal(miniGame, Play.Get<bool>(Game, "NeedsMiniGame"));
		Assert.Equal(spinTillWin, Play.Get<bool>(Game, "NewSpinTillWin"));
	}

	[Fact]
	public void ReelStopsFallFromZeroToTwentyFour()
	{
		Play.Defaults();
		Play.Open("Game");

		// 3000 draws cycle through reels 1 to 3. Both ends of the 0–24 range must appear.
		int[] stops = Enumerable.Range(0, 3000).Select(i => (int)Play.Call(Game, "GetReelStop", i % 3 + 1)).ToArray();

		Assert.Equal(0, stops.Min());
		Assert.Equal(24, stops.Max());
	}
}
