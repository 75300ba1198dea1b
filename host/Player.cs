using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's part: starts the first scene, lets game time pass frame by frame, clicks by name,
/// sends the app to the background and back, and tells what the screen shows.
/// </summary>
public static class Player
{
	public static void Start()
	{
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
		PlayerLoop.RunFrame();
	}

	public static void Wait(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
		{
			PlayerLoop.RunFrame();
		}
	}

	/// <summary>
	/// Clicks the newest active, interactable button or toggle of that name (a toggle flips), then
	/// runs the frame; false when there is none.
	/// </summary>
	public static bool Click(string name)
	{
		foreach (GameObject obj in PlayerLoop.LiveObjects.Reverse().Where(o => o.name == name && o.activeInHierarchy).ToList())
		{
			Button button = obj.GetComponent<Button>();
			Toggle toggle = obj.GetComponent<Toggle>();
			if (button != null && button.interactable)
			{
				button.onClick();
			}
			else if (toggle != null && toggle.interactable)
			{
				toggle.isOn = !toggle.isOn;
			}
			else
			{
				continue;
			}
			PlayerLoop.RunFrame();
			return true;
		}
		return false;
	}

	public static void Pause(bool paused)
	{
		PlayerLoop.Pause(paused);
		PlayerLoop.RunFrame();
	}

	/// <summary>
	/// Each active, visible text, picture, sprite, button, toggle, rope and looping sound, one a
	/// line, with its position where it moves and its alpha where it is faded.
	/// </summary>
	public static string Screen()
	{
		StringBuilder shown = new StringBuilder();
		foreach (GameObject root in PlayerLoop.LiveObjects.Where(o => o.transform.parent == null).ToList())
		{
			Describe(root, 1f, shown);
		}
		return shown.ToString();
	}

	static void Describe(GameObject obj, float alpha, StringBuilder shown)
	{
		CanvasGroup group = obj.GetComponent<CanvasGroup>();
		alpha *= group == null ? 1f : group.alpha;
		if (!obj.activeInHierarchy || alpha < 0.005f)
		{
			return;
		}
		Transform parent = obj.transform.parent;
		string name = (parent == null ? "" : parent.gameObject.name + "/") + obj.name;
		string faded = alpha < 0.995f ? " (alpha " + Number(alpha) + ")" : "";
		string at = " at " + obj.transform.position + (obj.transform.localScale.x != 1f ? " scale " + Number(obj.transform.localScale.x) : "");
		Text text = obj.GetComponent<Text>();
		Image image = obj.GetComponent<Image>();
		SpriteRenderer figure = obj.GetComponent<SpriteRenderer>();
		Button button = obj.GetComponent<Button>();
		Toggle toggle = obj.GetComponent<Toggle>();
		LineRenderer rope = obj.GetComponent<LineRenderer>();
		AudioSource sound = obj.GetComponent<AudioSource>();
		if (text != null && text.text != string.Empty)
		{
			shown.AppendLine("text " + name + ": " + text.text.Replace("\n", " / ") + faded);
		}
		if (image != null && image.sprite != null)
		{
			shown.AppendLine("picture " + name + ": " + image.sprite.name + at + faded);
		}
		if (figure != null && figure.sprite != null && figure.color.a * alpha >= 0.005f)
		{
			shown.AppendLine("sprite " + name + ": " + figure.sprite.name + at + (figure.color.a < 0.995f ? " (alpha " + Number(figure.color.a * alpha) + ")" : faded));
		}
		if (button != null)
		{
			shown.AppendLine("button " + name + (button.interactable ? "" : " (can't click)"));
		}
		if (toggle != null)
		{
			shown.AppendLine("toggle " + name + ": " + (toggle.isOn ? "on" : "off"));
		}
		if (rope != null && rope.enabled)
		{
			shown.AppendLine("rope " + name + ": from " + rope.GetPosition(0) + " to " + rope.GetPosition(1));
		}
		if (sound != null && sound.isPlaying && sound.loop)
		{
			shown.AppendLine("playing " + name + ": " + sound.clip.name + " (volume " + Number(sound.volume) + ")");
		}
		for (int i = 0; i < obj.transform.childCount; i++)
		{
			Describe(obj.transform.GetChild(i).gameObject, alpha, shown);
		}
	}

	static string Number(float value)
	{
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
