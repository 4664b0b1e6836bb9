// Stand-in for DOTween, written for this project from the game's calls (not DOTween's code):
// the control and settings extensions on tweens and the shortcuts that create tweens on
// transforms, UI graphics, canvas groups and audio sources (the target is the component).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class TweenExtensions
	{
		// A null tween is reported and ignored; a tween inside a Sequence is driven by it alone.
		static bool Usable(Tween t)
		{
			if (t == null)
			{
				Debug.LogWarning("DOTween: this operation was called on a null tween");
				return false;
			}
			return t.parent == null;
		}

		public static void Complete(this Tween t)
		{
			if (Usable(t))
			{
				t.DoComplete();
			}
		}

		public static void ForceInit(this Tween t)
		{
			if (Usable(t) && t.active)
			{
				t.InitDeep();
			}
		}

		public static bool IsActive(this Tween t)
		{
			return t != null && t.active;
		}

		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.active && t.playing;
		}

		public static void Kill(this Tween t, bool complete = false)
		{
			if (Usable(t) && t.active)
			{
				if (complete)
				{
					t.DoComplete();
				}
				t.DoKill();
			}
		}

		public static T Pause<T>(this T t) where T : Tween
		{
			if (Usable(t) && t.active)
			{
				t.playing = false;
				t.playPending = false;
			}
			return t;
		}

		public static T Play<T>(this T t) where T : Tween
		{
			if (Usable(t))
			{
				t.DoPlay();
			}
			return t;
		}

		public static void PlayBackwards(this Tween t)
		{
			if (Usable(t))
			{
				t.DoPlayBackwards();
			}
		}

		public static void Restart(this Tween t, bool includeDelay = true)
		{
			if (Usable(t))
			{
				t.Rewind(true, includeDelay);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			if (t != null)
			{
				t.autoKill = autoKillOnCompletion;
			}
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null)
			{
				t.id = id;
			}
			return t;
		}

		/// <summary>-1 loops forever; 0 counts as 1.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			// Only null is checked here, so a killed or already started tween still takes new
			// loops. DOTween ignores the call on a tween that is inactive or has started, and its
			// other setters likewise skip inactive tweens.
			if (t != null)
			{
				t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
				t.loopType = loopType;
			}
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
			}
			return t;
		}

		public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
		{
			if (t != null)
			{
				t.ease = Ease.INTERNAL_Custom;
				t.easeCurve = animCurve;
			}
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null)
			{
				t.delay = Math.Max(0f, delay);
			}
			return t;
		}

		/// <summary>The end value is added to the start value (taken when the tween starts).</summary>
		public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
		{
			if (t != null && !t.initialized)
			{
				t.isRelative = isRelative;
			}
			return t;
		}

		/// <summary>Plays from the given value to the current one; the target takes the given value at once.</summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (t != null && t.active)
			{
				t.MakeFrom();
			}
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onStart = action;
			}
			return t;
		}

		public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onPlay = action;
			}
			return t;
		}

		public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onUpdate = action;
			}
			return t;
		}

		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onStepComplete = action;
			}
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onComplete = action;
			}
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onKill = action;
			}
			return t;
		}

		public static Sequence Append(this Sequence s, Tween t)
		{
			s.AddTween(t, s.End);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.AddTween(t, s.LastInsert);
			return s;
		}

		public static Sequence Insert(this Sequence s, float atPosition, Tween t)
		{
			s.AddTween(t, atPosition);
			return s;
		}

		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.AddInterval(interval);
			return s;
		}

		public static Sequence PrependInterval(this Sequence s, float interval)
		{
			s.Prepend(interval);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.AddCallback(callback, s.End);
			return s;
		}

		public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
		{
			s.AddCallback(callback, atPosition);
			return s;
		}
	}

	public static class ShortcutExtensions
	{
		internal static float Snap(float v, bool snapping)
		{
			return snapping ? MathF.Round(v) : v;
		}

		internal static Vector3 Snap(Vector3 v, bool snapping)
		{
			return snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v;
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v =>
			{
				Vector3 p = target.localPosition;
				p.x = Snap(v.x, snapping);
				target.localPosition = p;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localPosition, v =>
			{
				Vector3 p = target.localPosition;
				p.y = Snap(v.y, snapping);
				target.localPosition = p;
			}, new Vector3(0f, endValue, 0f), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v =>
			{
				Vector3 s = target.localScale;
				s.x = v.x;
				target.localScale = s;
			}, new Vector3(endValue, 0f, 0f), duration);
		}

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
		{
			return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.localScale, v =>
			{
				Vector3 s = target.localScale;
				s.y = v.y;
				target.localScale = s;
			}, new Vector3(0f, endValue, 0f), duration);
		}

		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, endValue, duration, mode, false);
		}

		public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Rotate(target, endValue, duration, mode, true);
		}

		/// <summary>
		/// Tweens Euler angles. Fast takes the shortest way to the end; FastBeyond360 turns through
		/// the whole difference from the current angles; LocalAxisAdd turns by the given angles
		/// about the local axes, from the rotation the tween starts with.
		/// </summary>
		static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
		{
			if (mode == RotateMode.LocalAxisAdd)
			{
				Quaternion from = default(Quaternion);
				bool taken = false;
				Func<Vector3> get = () =>
				{
					from = local ? target.localRotation : target.rotation;
					taken = true;
					return new Vector3(0f, 0f, 0f);
				};
				Action<Vector3> set = v =>
				{
					if (!taken)
					{
						get();
					}
					Quaternion q = from * Quaternion.Euler(v.x, v.y, v.z);
					if (local)
					{
						target.localRotation = q;
					}
					else
					{
						target.rotation = q;
					}
				};
				return new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target, get, set, endValue, duration);
			}
			TweenerCore<Quaternion, Vector3, QuaternionOptions> t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(target,
				() => local ? target.localEulerAngles : target.eulerAngles,
				v =>
				{
					if (local)
					{
						target.localRotation = Quaternion.Euler(v.x, v.y, v.z);
					}
					else
					{
						target.rotation = Quaternion.Euler(v.x, v.y, v.z);
					}
				}, endValue, duration);
			if (mode == RotateMode.Fast)
			{
				t.fixEnd = (s, e) => new Vector3(s.x + Mathf.DeltaAngle(s.x, e.x), s.y + Mathf.DeltaAngle(s.y, e.y), s.z + Mathf.DeltaAngle(s.z, e.z));
			}
			return t;
		}

		/// <summary>Kills the tweens whose target is this component; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}
	}

	public static class ShortcutExtensions46
	{
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.anchoredPosition,
				v => target.anchoredPosition = snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v, endValue, duration);
		}

		public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return new TweenerCore<Vector2, Vector2, VectorOptions>(target, () => target.sizeDelta,
				v => target.sizeDelta = snapping ? new Vector2(MathF.Round(v.x), MathF.Round(v.y)) : v, endValue, duration);
		}

		/// <summary>Fades color.a of an Image or Text; the other channels are left as they are.</summary>
		public static TweenerCore<Color, Color, ColorOptions> DOFade(this Graphic target, float endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, v =>
			{
				Color c = target.color;
				c.a = v.a;
				target.color = c;
			}, new Color(0f, 0f, 0f, endValue), duration);
		}

		public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration)
		{
			return new TweenerCore<Color, Color, ColorOptions>(target, () => target.color, v => target.color = v, endValue, duration);
		}

		public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return new TweenerCore<float, float, FloatOptions>(target, () => target.alpha, v => target.alpha = v, endValue, duration);
		}

		/// <summary>Types the text in: the new text replaces the current one letter by letter (rich-text tags are not treated apart).</summary>
		public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true)
		{
			// The richTextEnabled argument is ignored in this stub. DOTween, when it is true,
			// keeps rich-text tags whole while typing.
			return new TweenerCore<string, string, StringOptions>(target, () => target.text, v => target.text = v, endValue ?? "", duration);
		}
	}

	public static class ShortcutExtensionsAudio
	{
		public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
		{
			// The end volume is passed through as given in this stub, unlike DOTween, which clamps
			// it to the range 0 to 1 first.
			return new TweenerCore<float, float, FloatOptions>(target, () => target.volume, v => target.volume = v, endValue, duration);
		}
	}
}
