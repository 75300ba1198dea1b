/*
 * Checks that GlobalVars.Save and Load carry every saved setting through PlayerPrefs and its file,
 * and that a next-bonus time that cannot be read loads as DateTime.MinValue.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share static state (GlobalVars, PlayerPrefs, the tweens), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GlobalVarsTests
{
	static void ReadPrefsAgain()
	{
		// Nulls PlayerPrefs' private static Keys field, so the Load that follows has to get its
		// values from what Save wrote to the file.
		typeof(PlayerPrefs).GetField("Keys", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void SaveThenLoadBringsBackEverySavedValueAlsoFromTheFile()
	{
		DateTime next = new DateTime(2027, 1, 2, 3, 4, 5);
		GlobalVars.People = 2;
		GlobalVars.Purchased = 1;
		GlobalVars.Bet = 25;
		GlobalVars.Tickets = 12345;
		GlobalVars.Music = 0;
		GlobalVars.Sound = 0;
		GlobalVars.FirstTime = 1;
		GlobalVars.NextDailyBonusTimeStamp = next;
		GlobalVars.Save();
		Play.Defaults();
		// Defaults does not reset Purchased, so it is set to 0 here to show that Load brings back
		// the saved 1.
		GlobalVars.Purchased = 0;
		ReadPrefsAgain();

		GlobalVars.Load();

		Assert.Equal(new object[] { 2, 1, 25, 12345, 0, 0, 1, next, 0f, 0f },
			new object[] { GlobalVars.People, GlobalVars.Purchased, GlobalVars.Bet, GlobalVars.Tickets, GlobalVars.Music,
				GlobalVars.Sound, GlobalVars.FirstTime, GlobalVars.NextDailyBonusTimeStamp, GlobalVars.MusicVolume, GlobalVars.SoundVolume });
	}

	[Fact]
	public void NextBonusThatDoesNotParseLoadsAsMinValue()
	{
		GlobalVars.Save();
		// Putting soon in front of the saved value leaves a time that cannot be parsed.
		File.WriteAllText("PlayerPrefs.txt", File.ReadAllText("PlayerPrefs.txt").Replace("NextBonus=", "NextBonus=soon"));
		ReadPrefsAgain();

		GlobalVars.Load();

		Assert.Equal(DateTime.MinValue, GlobalVars.NextDailyBonusTimeStamp);
	}
}
