// Stand-in for the Unity engine's value types, assets, renderers, sound and services (UnityEngine).
// There is no screen, speaker or device here: what would be heard, opened or logged is printed as
// one line, so that a run shows it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1f, 0f, 0f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#})", x, y);
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Mathf
	{
		public static int Max(int a, int b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Random
	{
		static System.Random Generator = new System.Random();

		public static void InitState(int seed)
		{
			Generator = new System.Random(seed);
		}

		/// <summary>
		/// A whole number from min up to, but not including, max.
		/// </summary>
		public static int Range(int min, int max)
		{
			return Generator.Next(min, max);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Each frame is 0.02 s of game time.
		/// </summary>
		public static float deltaTime
		{
			get { return 0.02f; }
		}

		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine("log: " + message);
		}
	}

	public static class Application
	{
		/// <summary>
		/// The bundle version of the player settings.
		/// </summary>
		public static string version
		{
			get { return "1.0"; }
		}

		/// <summary>
		/// There is no store or browser here: the address is printed.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("opened: " + url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return Environment.MachineName; }
		}
	}

	public static class Handheld
	{
		/// <summary>
		/// No device here, so no spinner is shown.
		/// </summary>
		public static void StartActivityIndicator()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order)
		{
		}
	}

	/// <summary>
	/// Art is a blank placeholder: a sprite is its name.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// Sound is a blank placeholder: a clip is its name.
	/// </summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("heard: " + clip.name + (loop ? " (loop" : " (") + ", volume " + volume + ")");
		}

		public void Stop()
		{
			if (isPlaying)
			{
				Console.WriteLine("stopped: " + clip.name);
			}
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			Console.WriteLine("heard: " + clip.name + " (volume " + volume * volumeScale + ")");
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1f, 1f, 1f);
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class LineRenderer : Component
	{
		public bool enabled = true;
		Vector3 start;
		Vector3 end;

		public void SetPosition(int index, Vector3 position)
		{
			if (index == 0)
			{
				start = position;
			}
			else
			{
				end = position;
			}
		}

		public Vector3 GetPosition(int index)
		{
			return index == 0 ? start : end;
		}
	}

	/// <summary>
	/// A mesh holds the vertex stream that a VertexHelper fills, three vertices a triangle.
	/// </summary>
	public class Mesh : Object
	{
		internal List<UIVertex> stream = new List<UIVertex>();
	}

	public struct UIVertex
	{
		public Vector3 position;
	}

	public struct UILineInfo
	{
		public int startCharIdx;
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	/// <summary>
	/// Lays out a Text plainly: one line for each line break, no wrapping.
	/// </summary>
	public class TextGenerator
	{
		public IList<UILineInfo> lines { get; internal set; }
	}
}
