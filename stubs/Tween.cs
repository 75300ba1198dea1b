// Stand-in for the DigitalRuby.Tween library: a float tween moves on by Time.deltaTime each frame,
// sets CurrentValue through its scale function and calls progress; its last step gives the end
// value, then completion runs once. A new tween stops a running one of the same key without its
// completion. Tweens run from an object that survives scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DigitalRuby.Tween
{
	public interface ITween<T>
	{
		T CurrentValue { get; }
	}

	public class FloatTween : ITween<float>
	{
		internal object Key;
		internal float Start;
		internal float End;
		internal float Duration;
		internal float Elapsed;
		internal Func<float, float> Scale;
		internal Action<ITween<float>> Progress;
		internal Action<ITween<float>> Completion;

		public float CurrentValue { get; private set; }

		internal bool Step()
		{
			Elapsed += Time.deltaTime;
			bool done = Elapsed >= Duration - 0.0001f;
			CurrentValue = done ? End : Start + (End - Start) * Scale(Elapsed / Duration);
			Progress?.Invoke(this);
			return done;
		}
	}

	public static class TweenScaleFunctions
	{
		public static readonly Func<float, float> Linear = p => p;
		public static readonly Func<float, float> QuadraticEaseOut = p => -p * (p - 2f);
	}

	public static class TweenFactory
	{
		static readonly List<FloatTween> Tweens = new List<FloatTween>();
		static GameObject Runner;

		public static FloatTween Tween(object key, float start, float end, float duration, Func<float, float> scaleFunc,
			Action<ITween<float>> progress, Action<ITween<float>> completion = null)
		{
			if (Runner == null)
			{
				Runner = new GameObject("DigitalRuby.Tween");
				UnityEngine.Object.DontDestroyOnLoad(Runner);
				Runner.AddComponent<TweenRunner>();
			}
			Tweens.RemoveAll(t => key != null && key.Equals(t.Key));
			FloatTween tween = new FloatTween { Key = key, Start = start, End = end, Duration = duration, Scale = scaleFunc, Progress = progress, Completion = completion };
			Tweens.Add(tween);
			return tween;
		}

		/// <summary>
		/// Stops every tween without its completion.
		/// </summary>
		public static void Clear()
		{
			Tweens.Clear();
		}

		internal static void Update()
		{
			foreach (FloatTween tween in Tweens.ToList())
			{
				if (Tweens.Contains(tween) && tween.Step())
				{
					Tweens.Remove(tween);
					tween.Completion?.Invoke(tween);
				}
			}
		}
	}

	class TweenRunner : MonoBehaviour
	{
		void Update()
		{
			TweenFactory.Update();
		}
	}
}
