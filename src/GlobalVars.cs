/*
 * Holds the game's settings and ticket balance in static fields shared by every screen. Save
 * writes most of them to PlayerPrefs and Load reads them back, and each field keeps its
 * initializer default until Load finds a stored key for it.
 */
using System;
using UnityEngine;

public static class GlobalVars
{
	public static int People = 3;
	public static int Bet = 3;
	public static int Tickets = 50000;
	public static int Purchased = 0;
	public static int Music = 1;
	public static int Sound = 1;
	public static int FirstTime = 1;
	public static float MusicVolume = 1.0f;
	public static float SoundVolume = 1.0f;
	/// <summary>
	/// Set relative to the clock when the class is first used; Load replaces it only if a stored
	/// value exists.
	/// </summary>
	public static DateTime NextDailyBonusTimeStamp =
		DateTime.Now + new TimeSpan(20, 0, 0);
	public static DateTime NextAdTimeStamp =
		DateTime.Now + new TimeSpan(0, 5, 0);
	
	public static void IncTickets(int Amount)
	{
		Tickets += Amount;
	}
	
	public static void Save()
	{
		PlayerPrefs.SetInt("People", People);
		PlayerPrefs.SetInt("Purchased", Purchased);
		PlayerPrefs.SetInt("Bet", Bet);
		PlayerPrefs.SetInt("Tickets", Tickets);
		PlayerPrefs.SetInt("Music", Music);
		PlayerPrefs.SetInt("Sound", Sound);
		PlayerPrefs.SetInt("FirstTime", FirstTime);
		// Stored as a tick count in a string because PlayerPrefs has no long or date type.
		PlayerPrefs.SetString("NextBonus", NextDailyBonusTimeStamp.Ticks.ToString());
		PlayerPrefs.Save();
	}

	public static void Load()
	{
		if (PlayerPrefs.HasKey("People"))
		{
			People = PlayerPrefs.GetInt("People");
		}
		if (PlayerPrefs.HasKey("Purchased"))
		{
			Purchased = PlayerPrefs.GetInt("Purchased");
		}
		if (PlayerPrefs.HasKey("Bet"))
		{
			Bet = PlayerPrefs.GetInt("Bet");
		}
		if (PlayerPrefs.HasKey("Tickets"))
		{
			Tickets = PlayerPrefs.GetInt("Tickets");
		}
		if (PlayerPrefs.HasKey("Music"))
		{
			Music = PlayerPrefs.GetInt("Music");
		}
		if (PlayerPrefs.HasKey("Sound"))
		{
			Sound = PlayerPrefs.GetInt("Sound");
		}
		if (PlayerPrefs.HasKey("FirstTime"))
		{
			FirstTime = PlayerPrefs.GetInt("FirstTime");
		}
		if (PlayerPrefs.HasKey("NextBonus"))
		{
			String DateTicks = PlayerPrefs.GetString("NextBonus");
			long ticks;
			// If parsing fails, ticks stays 0, which gives DateTime's minimum value.
			Int64.TryParse(DateTicks, out ticks);
			NextDailyBonusTimeStamp = new DateTime(ticks);
		}
		// The volumes come from the on/off flags, so 1 gives full volume and 0 gives silence.
		MusicVolume = Music;
		SoundVolume = Sound;
	}
}
