// Stand-in for Unity's scene loading (UnityEngine.SceneManagement). There are no scene files here:
// the start program registers a builder for each scene name, as the build settings list the scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
		static string Pending;

		public static void RegisterScene(string sceneName, Action build)
		{
			Builders[sceneName] = build;
		}

		/// <summary>
		/// The scene loads at the end of the frame: the current scene's objects are destroyed, and
		/// the new scene's objects get Awake and OnEnable once all are built.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Pending = sceneName;
		}

		internal static void EndOfFrame()
		{
			if (Pending == null)
			{
				return;
			}
			Action build = Builders[Pending];
			Pending = null;
			foreach (GameObject obj in PlayerLoop.Objects.Where(o => o.transform.parent == null && !o.keep).ToList())
			{
				PlayerLoop.DestroyNow(obj);
			}
			int first = PlayerLoop.Objects.Count;
			PlayerLoop.Building = true;
			build();
			PlayerLoop.Building = false;
			foreach (GameObject obj in PlayerLoop.Objects.Skip(first).Where(o => o.transform.parent == null).ToList())
			{
				obj.Broadcast(true);
			}
		}
	}
}
