/*
 * Easing curves that map progress a in 0–1 to an eased 0–1 fraction, which Apply(start, end, a)
 * scales onto a range. Example: Sine at 0.5 gives 0.5, so easing from 10 to 20 gives 15.
 */
using System;
using UnityEngine;

public abstract class Interpolation {
	public static Sine sine = new Sine();

	public float Apply(float start, float end, float a) {
		return start + (end - start) * Apply(a);
	}

	public abstract float Apply(float a);

	public class Sine:Interpolation {
		public override float Apply (float a) {
			return (1 - Mathf.Cos(a * Mathf.PI)) / 2;
		}
	}

	public class SineIn:Interpolation {
		public override float Apply (float a) {
			return 1 - Mathf.Cos(a * Mathf.PI / 2);
		}
	}

	public class SineOut:Interpolation {
		public override float Apply (float a) {
			return Mathf.Sin(a * Mathf.PI / 2);
		}
	}

	public enum Type {
		Sine,
		SineIn,
		SineOut
	}
}
