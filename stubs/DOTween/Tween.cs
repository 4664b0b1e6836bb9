// Stand-in for DOTween, written for this project from the game's calls (not DOTween's code):
// the tween types. A tween advances on frame time, with delay, ease, loops, From, relative
// ends, callbacks, ids and auto-kill; a Sequence owns the tweens put in it and drives them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public object id;
		internal object target;
		internal bool needsTarget;
		internal float duration;
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal Ease ease = Ease.OutQuad;
		internal AnimationCurve easeCurve;
		internal bool autoKill = true;
		internal bool isRelative;
		internal TweenCallback onStart, onPlay, onUpdate, onStepComplete, onComplete, onKill;
		internal Sequence parent;

		internal bool active = true;
		internal bool playing = true;
		internal bool playPending = true;
		internal bool backwards;
		internal bool complete;
		internal bool initialized;
		internal bool startFired;
		internal float delayElapsed;
		internal int loopIndex;
		internal float loopPos;
		// Bumped by Restart, Rewind, Complete and Kill, so a pass interrupted by a callback stops.
		internal int version;

		internal int LoopCount
		{
			get { return loops < 0 ? 1 : loops; }
		}

		/// <summary>Length in a sequence: every loop, an infinite one counting once.</summary>
		internal float Span
		{
			get { return duration * LoopCount; }
		}

		/// <summary>Safe mode: the target is missing or a destroyed engine object.</summary>
		internal bool TargetGone
		{
			get
			{
				if (!needsTarget)
				{
					return false;
				}
				if (target == null)
				{
					return true;
				}
				UnityEngine.Object o = target as UnityEngine.Object;
				return o is not null && !o;
			}
		}

		bool IsLastLoop
		{
			get { return loops >= 0 && loopIndex >= LoopCount - 1; }
		}

		/// <summary>Captures start and end values (a Sequence only marks itself).</summary>
		internal abstract void Init();

		/// <summary>ForceInit: a Sequence also initialises every tween it holds.</summary>
		internal virtual void InitDeep()
		{
			Init();
		}

		/// <summary>Shows the state at the given loop and time in that loop.</summary>
		internal abstract void RenderAt(int li, float lp, bool forward);

		/// <summary>Shows the start state (Restart and Rewind).</summary>
		internal abstract void RenderStart();

		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		bool Same(int ver)
		{
			return ver == version && active;
		}

		/// <summary>Called once a frame by DOTween for a playing top-level tween.</summary>
		internal void Step(float dt)
		{
			if (TargetGone)
			{
				DoKill();
				return;
			}
			int ver = version;
			if (delayElapsed < delay)
			{
				delayElapsed += dt;
				if (delayElapsed < delay)
				{
					return;
				}
				dt = delayElapsed - delay;
				delayElapsed = delay;
			}
			if (!initialized)
			{
				Init();
			}
			if (!startFired)
			{
				startFired = true;
				Fire(onStart);
				if (!Same(ver) || !playing)
				{
					return;
				}
			}
			if (playPending)
			{
				playPending = false;
				Fire(onPlay);
				if (!Same(ver) || !playing)
				{
					return;
				}
			}
			Advance(dt, ver);
		}

		void Advance(float dt, int ver)
		{
			float remaining = dt;
			for (int guard = 0; guard < 100000; guard++)
			{
				if (!backwards)
				{
					if (loopPos >= duration && !IsLastLoop)
					{
						loopIndex++;
						loopPos = 0f;
					}
					float room = duration - loopPos;
					bool reachesEnd = remaining >= room;
					if (reachesEnd)
					{
						remaining -= room;
						loopPos = duration;
					}
					else
					{
						loopPos += remaining;
						remaining = 0f;
					}
					RenderAt(loopIndex, loopPos, true);
					Fire(onUpdate);
					if (!Same(ver) || !reachesEnd)
					{
						return;
					}
					Fire(onStepComplete);
					if (!Same(ver))
					{
						return;
					}
					if (IsLastLoop)
					{
						Finish(ver);
						return;
					}
					if (!playing || (duration <= 0f && loops < 0) || (remaining <= 0f && duration > 0f))
					{
						return;
					}
				}
				else
				{
					if (loopPos <= 0f && loopIndex > 0)
					{
						loopIndex--;
						loopPos = duration;
					}
					bool reachesStart = remaining >= loopPos;
					if (reachesStart)
					{
						remaining -= loopPos;
						loopPos = 0f;
					}
					else
					{
						loopPos -= remaining;
						remaining = 0f;
					}
					RenderAt(loopIndex, loopPos, false);
					Fire(onUpdate);
					if (!Same(ver) || !reachesStart)
					{
						return;
					}
					if (loopIndex == 0)
					{
						playing = false;
						return;
					}
					if (!playing || remaining <= 0f)
					{
						return;
					}
				}
			}
		}

		void Finish(int ver)
		{
			complete = true;
			playing = false;
			playPending = false;
			Fire(onComplete);
			if (autoKill && Same(ver) && complete)
			{
				DoKill();
			}
		}

		internal void DoKill()
		{
			if (!active)
			{
				return;
			}
			version++;
			active = false;
			playing = false;
			KillChildren();
			Fire(onKill);
		}

		internal virtual void KillChildren()
		{
		}

		internal void DoComplete()
		{
			if (!active || loops < 0 || complete)
			{
				return;
			}
			if (TargetGone)
			{
				DoKill();
				return;
			}
			int ver = ++version;
			if (!initialized)
			{
				Init();
			}
			delayElapsed = delay;
			backwards = false;
			loopIndex = LoopCount - 1;
			loopPos = duration;
			RenderEnd();
			if (Same(ver))
			{
				Finish(ver);
			}
		}

		internal virtual void RenderEnd()
		{
			RenderAt(loopIndex, loopPos, true);
		}

		internal void Rewind(bool play, bool includeDelay)
		{
			if (!active)
			{
				return;
			}
			version++;
			backwards = false;
			complete = false;
			if (initialized)
			{
				RenderStart();
			}
			loopIndex = 0;
			loopPos = 0f;
			delayElapsed = includeDelay ? 0f : delay;
			playing = play;
			playPending = play;
			if (play)
			{
				DOTween.Init();
			}
		}

		internal void DoPlay()
		{
			if (!active || complete || playing)
			{
				return;
			}
			playing = true;
			playPending = true;
			DOTween.Init();
		}

		internal void DoPlayBackwards()
		{
			if (!active)
			{
				return;
			}
			backwards = true;
			complete = false;
			DoPlay();
		}

		/// <summary>Puts a nested tween at time t of its whole span (loops included).</summary>
		internal void GotoFull(float t, bool forward)
		{
			if (!initialized)
			{
				Init();
			}
			int n = LoopCount;
			int li;
			float lp;
			if (duration <= 0f)
			{
				li = forward ? n - 1 : 0;
				lp = 0f;
			}
			else if (t >= n * duration)
			{
				li = n - 1;
				lp = duration;
			}
			else
			{
				li = Math.Min((int)(t / duration), n - 1);
				lp = Math.Max(0f, t - li * duration);
			}
			loopIndex = li;
			loopPos = lp;
			RenderAt(li, lp, forward);
		}

		internal static float EaseValue(Ease ease, AnimationCurve curve, float t)
		{
			const float s = 1.70158f;
			const float s2 = s * 1.525f;
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine:
					return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InOutSine:
					return -0.5f * (MathF.Cos(MathF.PI * t) - 1f);
				case Ease.InQuad:
					return t * t;
				case Ease.InOutQuad:
					return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InCubic:
					return t * t * t;
				case Ease.OutCubic:
					t -= 1f;
					return t * t * t + 1f;
				case Ease.InBack:
					return t * t * ((s + 1f) * t - s);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.InOutBack:
					t *= 2f;
					if (t < 1f)
					{
						return 0.5f * (t * t * ((s2 + 1f) * t - s2));
					}
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				case Ease.INTERNAL_Custom:
					return curve != null ? curve.Evaluate(t) : t;
				// Every ease without a case above, such as OutBounce, OutElastic or InQuart, gets
				// the OutQuad curve in this stub, while DOTween computes each of those eases by
				// its own formula.
				default:
					// OutQuad, also the default for Unset.
					return -t * (t - 2f);
			}
		}
	}

	public abstract class Tweener : Tween
	{
		internal Tweener()
		{
		}

		/// <summary>From(): the given value becomes the start, shown at once; the current value the end.</summary>
		internal abstract void MakeFrom();
	}

	public sealed class Sequence : Tween
	{
		sealed class Item
		{
			internal float start;
			internal Tween tween;
			internal TweenCallback callback;
		}

		readonly List<Item> items = new List<Item>();
		float lastInsert;
		float lastTime;
		int lastLoop;
		bool fresh = true;
		bool mute;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		void Add(Item item)
		{
			int i = items.Count;
			while (i > 0 && items[i - 1].start > item.start)
			{
				i--;
			}
			items.Insert(i, item);
			float end = item.start + (item.tween != null ? item.tween.Span : 0f);
			duration = Math.Max(duration, end);
		}

		internal void AddTween(Tween t, float at)
		{
			if (t == null || !t.active || t.parent != null || t == this)
			{
				return;
			}
			t.parent = this;
			t.playing = false;
			t.playPending = false;
			lastInsert = at;
			Add(new Item { start = at + t.delay, tween = t });
		}

		internal void AddCallback(TweenCallback callback, float at)
		{
			Add(new Item { start = at, callback = callback });
		}

		internal float End
		{
			get { return duration; }
		}

		internal float LastInsert
		{
			get { return lastInsert; }
		}

		internal void AddInterval(float interval)
		{
			duration += interval;
		}

		internal void Prepend(float interval)
		{
			foreach (Item item in items)
			{
				item.start += interval;
			}
			lastInsert += interval;
			duration += interval;
		}

		internal override void Init()
		{
			initialized = true;
		}

		internal override void InitDeep()
		{
			initialized = true;
			foreach (Item item in items)
			{
				if (item.tween != null)
				{
					item.tween.InitDeep();
				}
			}
		}

		internal override void KillChildren()
		{
			foreach (Item item in items)
			{
				if (item.tween != null)
				{
					item.tween.active = false;
					item.tween.KillChildren();
				}
			}
		}

		internal override void RenderAt(int li, float lp, bool forward)
		{
			float to = (loopType == LoopType.Yoyo && (li & 1) == 1) ? duration - lp : lp;
			if (ease != Ease.Linear && duration > 0f)
			{
				to = Math.Clamp(EaseValue(ease, easeCurve, to / duration), 0f, 1f) * duration;
			}
			int ver = version;
			if (li != lastLoop)
			{
				if (loopType != LoopType.Yoyo && li > lastLoop)
				{
					Pass(lastTime, 0f, false);
					lastTime = 0f;
					fresh = true;
				}
				else if (loopType == LoopType.Yoyo && (li & 1) == 0)
				{
					fresh = true;
				}
				lastLoop = li;
			}
			if (Pass(lastTime, to, to >= lastTime) && ver == version)
			{
				lastTime = to;
			}
		}

		internal override void RenderStart()
		{
			Pass(lastTime, 0f, false);
			lastTime = 0f;
			lastLoop = 0;
			fresh = true;
		}

		internal override void RenderEnd()
		{
			mute = true;
			try
			{
				base.RenderEnd();
			}
			finally
			{
				mute = false;
			}
		}

		/// <summary>
		/// Moves the playhead from one time to another: forward, nested tweens in start order and
		/// the callbacks passed; backward, nested tweens in reverse order and no callbacks.
		/// Returns false when a callback restarted, completed or killed the sequence.
		/// </summary>
		bool Pass(float from, float to, bool forward)
		{
			int ver = version;
			if (forward)
			{
				bool includeFrom = fresh;
				fresh = false;
				for (int i = 0; i < items.Count; i++)
				{
					Item item = items[i];
					if (item.start > to)
					{
						break;
					}
					if (item.tween != null)
					{
						if (item.start + item.tween.Span < from || item.tween.TargetGone)
						{
							continue;
						}
						item.tween.GotoFull(Math.Clamp(to - item.start, 0f, item.tween.Span), true);
					}
					else if (!mute && (item.start > from || (includeFrom && item.start >= from)))
					{
						Fire(item.callback);
						if (ver != version || !active)
						{
							return false;
						}
					}
				}
			}
			else
			{
				for (int i = items.Count - 1; i >= 0; i--)
				{
					Item item = items[i];
					Tween t = item.tween;
					if (t == null || !t.initialized || item.start > from || item.start + t.Span < to || t.TargetGone)
					{
						continue;
					}
					t.GotoFull(Math.Clamp(to - item.start, 0f, t.Span), false);
				}
			}
			return true;
		}
	}

	/// <summary>Builds the value arithmetic for the value types the shortcuts tween.</summary>
	static class ValueOps<T>
	{
		internal static readonly Func<T, T, float, T> Lerp;
		internal static readonly Func<T, T, T> Add;

		static ValueOps()
		{
			object lerp = null;
			object add = null;
			if (typeof(T) == typeof(float))
			{
				lerp = (Func<float, float, float, float>)((a, b, f) => a + (b - a) * f);
				add = (Func<float, float, float>)((a, b) => a + b);
			}
			else if (typeof(T) == typeof(Vector2))
			{
				lerp = (Func<Vector2, Vector2, float, Vector2>)((a, b, f) => a + (b - a) * f);
				add = (Func<Vector2, Vector2, Vector2>)((a, b) => a + b);
			}
			else if (typeof(T) == typeof(Vector3))
			{
				lerp = (Func<Vector3, Vector3, float, Vector3>)((a, b, f) => a + (b - a) * f);
				add = (Func<Vector3, Vector3, Vector3>)((a, b) => a + b);
			}
			else if (typeof(T) == typeof(Color))
			{
				lerp = (Func<Color, Color, float, Color>)((a, b, f) => new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f));
				add = (Func<Color, Color, Color>)((a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));
			}
			else if (typeof(T) == typeof(string))
			{
				// Typewriter: the end text replaces the start text letter by letter.
				lerp = (Func<string, string, float, string>)((a, b, f) =>
				{
					a = a ?? "";
					b = b ?? "";
					int n = (int)MathF.Round(b.Length * Math.Clamp(f, 0f, 1f));
					return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
				});
				add = (Func<string, string, string>)((a, b) => a + b);
			}
			// For any other value type, both delegates stay null. A TweenerCore of that type, for
			// example int, double or Vector4, then throws a NullReferenceException the first time
			// it renders, or while it initialises when it is relative. DOTween tweens those types
			// through its plugins.
			Lerp = (Func<T, T, float, T>)lerp;
			Add = (Func<T, T, T>)add;
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>A tween of one value of a target, read and written through the given accessors.</summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener
	{
		readonly Func<T2> getter;
		readonly Action<T2> setter;
		readonly T2 endInput;
		T2 start;
		T2 end;
		bool startGiven;
		// Rotations in Fast mode take the shortest way from the start to the end.
		internal Func<T2, T2, T2> fixEnd;

		internal TweenerCore(object target, Func<T2> getter, Action<T2> setter, T2 endValue, float duration)
		{
			this.target = target;
			this.needsTarget = true;
			this.getter = getter;
			this.setter = setter;
			this.endInput = endValue;
			this.duration = Math.Max(0f, duration);
			DOTween.Register(this);
		}

		internal override void Init()
		{
			if (initialized || TargetGone)
			{
				return;
			}
			if (!startGiven)
			{
				start = getter();
			}
			end = isRelative ? ValueOps<T2>.Add(start, endInput) : endInput;
			if (fixEnd != null && !isRelative)
			{
				end = fixEnd(start, end);
			}
			initialized = true;
		}

		internal override void MakeFrom()
		{
			if (initialized || TargetGone)
			{
				return;
			}
			T2 current = getter();
			start = isRelative ? ValueOps<T2>.Add(current, endInput) : endInput;
			end = current;
			if (fixEnd != null && !isRelative)
			{
				end = fixEnd(start, end);
			}
			startGiven = true;
			initialized = true;
			RenderAt(0, 0f, false);
		}

		/// <summary>Sets the start value (and the duration when newDuration is above 0) and shows it.</summary>
		public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
		{
			if (!active)
			{
				return this;
			}
			if (newDuration > 0f)
			{
				duration = newDuration;
			}
			start = (T2)newStartValue;
			startGiven = true;
			initialized = false;
			Init();
			if (initialized)
			{
				RenderAt(0, 0f, false);
			}
			return this;
		}

		internal override void RenderAt(int li, float lp, bool forward)
		{
			if (!initialized || TargetGone)
			{
				return;
			}
			float f = duration > 0f ? lp / duration : (forward ? 1f : 0f);
			if (loopType == LoopType.Yoyo && (li & 1) == 1)
			{
				f = 1f - f;
			}
			float e = EaseValue(ease, easeCurve, f);
			if (loopType == LoopType.Incremental)
			{
				e += li;
			}
			setter(ValueOps<T2>.Lerp(start, end, e));
		}

		internal override void RenderStart()
		{
			RenderAt(0, 0f, false);
		}
	}
}
