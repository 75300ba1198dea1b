using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DigitalRuby.Tween;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Opens a scene of the game as the start program builds it, with the saved settings set to a
/// known state, and gives the tests the print and the objects by name.
/// </summary>
static class Play
{
	public static StringWriter Output;

	/// <summary>
	/// Ends the last test's scene and tweens, then sets the defaults of a saved game with no bonus
	/// due; a test changes GlobalVars before Open.
	/// </summary>
	public static void Defaults()
	{
		TweenFactory.Clear();
		SceneManager.RegisterScene("Empty", () => { });
		SceneManager.LoadScene("Empty");
		PlayerLoop.RunFrame();
		GlobalVars.People = 3;
		GlobalVars.Bet = 3;
		GlobalVars.Tickets = 50000;
		GlobalVars.Music = 1;
		GlobalVars.Sound = 1;
		GlobalVars.FirstTime = 0;
		GlobalVars.NextDailyBonusTimeStamp = DateTime.Now.AddHours(20);
	}

	public static void Open(string scene, int seed = 1, bool save = true)
	{
		if (save)
		{
			GlobalVars.Save();
		}
		Console.SetOut(Output = new StringWriter());
		TweenFactory.Clear();
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		SceneManager.LoadScene(scene);
		Player.Wait(0.04f);
	}

	/// <summary>
	/// Lets game time pass in tenths of a second until the condition holds, at most the seconds
	/// given.
	/// </summary>
	public static void WaitFor(Func<bool> condition, float seconds = 20f)
	{
		for (float waited = 0f; waited < seconds && !condition(); waited += 0.1f)
		{
			Player.Wait(0.1f);
		}
		Xunit.Assert.True(condition());
	}

	/// <summary>
	/// Clicks Collect on the box while the ad network sends no reward, as when the player closes the
	/// ad before it ends.
	/// </summary>
	public static void CollectAndCloseTheAdEarly()
	{
		Action<SupersonicPlacement> rewarded = SupersonicEvents.onRewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent = null;
		Player.Click("OKButton");
		SupersonicEvents.onRewardedVideoAdRewardedEvent = rewarded;
	}

	public static T Find<T>(string name)
	{
		return PlayerLoop.LiveObjects.Last(o => o.name == name).GetComponent<T>();
	}

	public static bool Shown(string name)
	{
		return PlayerLoop.LiveObjects.Any(o => o.name == name && o.activeInHierarchy);
	}

	public static T Get<T>(object obj, string field)
	{
		return (T)obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public static void Set(object obj, string field, object value)
	{
		obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(obj, value);
	}

	public static object Call(object obj, string method, params object[] args)
	{
		return obj.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
	}
}
