using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Starts the game at the splash screen and takes commands from standard input, one a line, until
/// it ends: wait SECONDS, click NAME, pause, resume. After each one it prints what the screen shows.
/// </summary>
public static class Program
{
	public static void Main()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Player.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			float seconds;
			Console.WriteLine("> " + line.Trim());
			if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			{
				Player.Wait(seconds);
			}
			else if (words[0] == "click" && words.Length == 2)
			{
				if (!Player.Click(words[1]))
				{
					Console.WriteLine("nothing to click named " + words[1]);
				}
			}
			else if (words[0] == "pause" || words[0] == "resume")
			{
				Player.Pause(words[0] == "pause");
			}
			else
			{
				Console.WriteLine("commands: wait SECONDS, click NAME, pause, resume");
				continue;
			}
			Console.WriteLine("-- the screen at " + Time.time.ToString("0.00") + " s --");
			Console.Write(Player.Screen());
		}
	}
}
