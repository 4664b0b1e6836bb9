// Stand-in for DOTween, written for this project from the game's calls (not DOTween's code):
// the enums, the TweenCallback delegate and the DOTween class, which keeps the tweens and steps
// them each frame from the Update of a "[DOTween]" object it creates on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InBack,
		OutBack,
		InOutBack,
		INTERNAL_Custom
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		Fast,
		FastBeyond360,
		LocalAxisAdd
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static Core.DOTweenComponent driver;

		/// <summary>Creates the object whose Update drives the tweens (again if it was destroyed);
		/// tweens call it themselves when created or set playing.</summary>
		public static void Init()
		{
			if (driver == null)
			{
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Core.DOTweenComponent>();
			}
		}

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			Register(s);
			return s;
		}

		internal static void Register(Tween t)
		{
			Init();
			tweens.Add(t);
		}

		/// <summary>
		/// Steps every playing top-level tween; tweens created during the step wait for the next
		/// one. An exception a tween throws is logged and that tween is killed.
		/// </summary>
		internal static void Update(float dt)
		{
			int count = tweens.Count;
			for (int i = 0; i < count; i++)
			{
				Tween t = tweens[i];
				if (!t.active || t.parent != null || !t.playing)
				{
					continue;
				}
				try
				{
					t.Step(dt);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					t.DoKill();
				}
			}
			// Paused tweens of destroyed targets are killed too, so they do not pile up.
			for (int i = 0; i < tweens.Count; i++)
			{
				Tween t = tweens[i];
				if (t.active && t.parent == null && !t.playing && t.TargetGone)
				{
					t.DoKill();
				}
			}
			tweens.RemoveAll(t => !t.active || t.parent != null);
		}

		static bool Live(Tween t)
		{
			return t.active && t.parent == null;
		}

		/// <summary>The tweens of the target (only the playing ones if asked), or null if none.</summary>
		public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
		{
			List<Tween> found = null;
			foreach (Tween t in tweens)
			{
				if (Live(t) && ReferenceEquals(t.target, target) && (!playingOnly || t.playing))
				{
					found = found ?? new List<Tween>();
					found.Add(t);
				}
			}
			return found;
		}

		/// <summary>True when a playing tween has this id or this target.</summary>
		public static bool IsTweening(object targetOrId)
		{
			foreach (Tween t in tweens)
			{
				if (Live(t) && t.playing && (ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId))))
				{
					return true;
				}
			}
			return false;
		}

		internal static int Kill(object target, bool complete)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (Live(t) && ReferenceEquals(t.target, target))
				{
					if (complete)
					{
						t.DoComplete();
					}
					t.DoKill();
					n++;
				}
			}
			return n;
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>Lives on the "[DOTween]" object; its Update steps the tweens by Time.deltaTime.</summary>
	public sealed class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	// Option types named only as the third type argument of TweenerCore.
	public struct VectorOptions
	{
	}

	public struct QuaternionOptions
	{
	}

	public struct FloatOptions
	{
	}

	public struct ColorOptions
	{
	}

	public struct StringOptions
	{
	}
}
