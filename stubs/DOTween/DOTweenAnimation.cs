// Stand-in for DOTween Pro's DOTweenAnimation, written for this project from the game's calls
// (not DOTween's code): an inspector-configured component that builds one tween from its fields
// at Start (or at the first DO* call) and fires its UnityEvents from the tween's callbacks.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
	public enum DOTweenAnimationType
	{
		None,
		Move,
		LocalMove,
		Rotate,
		LocalRotate,
		Scale,
		Color,
		Fade,
		Text
	}

	public abstract class ABSAnimationComponent : MonoBehaviour
	{
		public bool hasOnStart;
		public bool hasOnPlay;
		public bool hasOnUpdate;
		public bool hasOnStepComplete;
		public bool hasOnComplete;
		public UnityEvent onStart = new UnityEvent();
		public UnityEvent onPlay = new UnityEvent();
		public UnityEvent onUpdate = new UnityEvent();
		public UnityEvent onStepComplete = new UnityEvent();
		public UnityEvent onComplete = new UnityEvent();
		public Tween tween;
	}
}

namespace DG.Tweening
{
	/// <summary>
	/// Move tweens the world position and LocalMove the local one (endValueV3), Rotate/LocalRotate
	/// Euler angles with optionalRotationMode, Scale the local scale; Color, Fade (endValueFloat)
	/// and Text (endValueString) act on the CanvasGroup (Fade only) or the Graphic of this object.
	/// optionalBool0 is the snapping of moves and the rich-text flag of Text.
	/// </summary>
	public class DOTweenAnimation : ABSAnimationComponent
	{
		public string id = "";
		public DOTweenAnimationType animationType;
		public Vector3 endValueV3;
		public float endValueFloat;
		public Color endValueColor = new Color(1f, 1f, 1f, 1f);
		public string endValueString = "";
		public float duration = 1f;
		public float delay;
		public int loops = 1;
		public LoopType loopType;
		public Ease easeType = Ease.OutQuad;
		public AnimationCurve easeCurve;
		public bool isRelative;
		public bool isFrom;
		public bool autoPlay = true;
		public bool autoKill = true;
		public bool optionalBool0;
		public RotateMode optionalRotationMode;

		// The component the tween was built for; a copy made by Instantiate builds its own.
		DOTweenAnimation builtFor;

		void Start()
		{
			CreateTween();
		}

		void OnDestroy()
		{
			if (ReferenceEquals(builtFor, this) && tween != null && tween.active)
			{
				tween.DoKill();
			}
		}

		void CreateTween()
		{
			if (ReferenceEquals(builtFor, this))
			{
				return;
			}
			builtFor = this;
			tween = null;
			Tweener t = null;
			switch (animationType)
			{
				case DOTweenAnimationType.Move:
					t = transform.DOMove(endValueV3, duration, optionalBool0);
					break;
				case DOTweenAnimationType.LocalMove:
					t = transform.DOLocalMove(endValueV3, duration, optionalBool0);
					break;
				case DOTweenAnimationType.Rotate:
					t = transform.DORotate(endValueV3, duration, optionalRotationMode);
					break;
				case DOTweenAnimationType.LocalRotate:
					t = transform.DOLocalRotate(endValueV3, duration, optionalRotationMode);
					break;
				case DOTweenAnimationType.Scale:
					t = transform.DOScale(endValueV3, duration);
					break;
				case DOTweenAnimationType.Color:
					Graphic graphic = GetComponent<Graphic>();
					if (graphic != null)
					{
						t = graphic.DOColor(endValueColor, duration);
					}
					break;
				case DOTweenAnimationType.Fade:
					CanvasGroup group = GetComponent<CanvasGroup>();
					Graphic faded = GetComponent<Graphic>();
					if (group != null)
					{
						t = group.DOFade(endValueFloat, duration);
					}
					else if (faded != null)
					{
						t = faded.DOFade(endValueFloat, duration);
					}
					break;
				case DOTweenAnimationType.Text:
					Text text = GetComponent<Text>();
					if (text != null)
					{
						t = text.DOText(endValueString, duration, optionalBool0);
					}
					break;
			}
			if (t == null)
			{
				return;
			}
			t.SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill);
			if (easeType == Ease.INTERNAL_Custom)
			{
				t.SetEase(easeCurve);
			}
			else
			{
				t.SetEase(easeType);
			}
			if (!string.IsNullOrEmpty(id))
			{
				t.SetId(id);
			}
			if (isRelative)
			{
				t.SetRelative();
			}
			if (isFrom)
			{
				t.From();
			}
			if (hasOnStart)
			{
				t.OnStart(() => onStart.Invoke());
			}
			if (hasOnPlay)
			{
				t.OnPlay(() => onPlay.Invoke());
			}
			if (hasOnUpdate)
			{
				t.OnUpdate(() => onUpdate.Invoke());
			}
			if (hasOnStepComplete)
			{
				t.OnStepComplete(() => onStepComplete.Invoke());
			}
			if (hasOnComplete)
			{
				t.OnComplete(() => onComplete.Invoke());
			}
			if (!autoPlay)
			{
				t.Pause();
			}
			tween = t;
		}

		Tween Built()
		{
			CreateTween();
			return tween;
		}

		/// <summary>Plays every animation of this object with the id, from the start if it had completed.</summary>
		public void DOPlayById(string id)
		{
			foreach (DOTweenAnimation animation in GetComponents<DOTweenAnimation>())
			{
				Tween t = animation.Built();
				if (animation.id != id || t == null || !t.active)
				{
					continue;
				}
				if (t.complete)
				{
					t.Rewind(true, true);
				}
				else
				{
					t.backwards = false;
					t.DoPlay();
				}
			}
		}

		public void DORestart()
		{
			Tween t = Built();
			if (t != null)
			{
				t.Restart();
			}
		}

		/// <summary>Goes back to the start values and stays paused.</summary>
		public void DORewind()
		{
			Tween t = Built();
			if (t != null)
			{
				t.Rewind(false, true);
			}
		}

		public void DOPlayBackwards()
		{
			Tween t = Built();
			if (t != null)
			{
				t.PlayBackwards();
			}
		}

		/// <summary>The live tweens of this object's animations.</summary>
		public List<Tween> GetTweens()
		{
			List<Tween> list = new List<Tween>();
			foreach (DOTweenAnimation animation in GetComponents<DOTweenAnimation>())
			{
				Tween t = animation.Built();
				if (t != null && t.active)
				{
					list.Add(t);
				}
			}
			return list;
		}
	}
}
