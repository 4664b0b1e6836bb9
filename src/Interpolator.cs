/*
 * Ping-pong easer: Act advances progress by delta, bounces it between 0 and 1, and maps it through
 * the curve chosen by type onto the range from start to end.
 */
using System;
using UnityEngine;

public class Interpolator : Interpolation{
	private float start;
	private float value;
	private int direction;
	private float scale;
	private Type type;

	public Interpolator(Type type){
		this.type = type;
	}

	public Interpolator(Type type,float start, float end, float value = 0, bool forwardDirection = true){
		this.type = type;
		this.start = start;
		this.value = value;
		this.direction = forwardDirection ? 1 : -1;
		this.scale = end - start;
	}

	/// <summary>
	/// Example: value 0.9, delta 0.3, moving forward: 1.2 is clamped to 1, direction flips and
	/// start + scale is returned; later calls move back toward 0.
	/// </summary>
	public float Act(float delta) {
		value += delta * direction;
		if (direction == 1 && value >= 1) {
			direction = -1;
			value = 1;
		} else if (direction == -1 && value <= 0) {
			direction = 1;
			value = 0;
		}
		return start + Apply(value) * scale;
	}
		
	public override float Apply(float a) {
		switch (type) {
		case Type.Sine:
			return (1 - Mathf.Cos(a * Mathf.PI)) / 2;
		case Type.SineIn:
			return 1 - Mathf.Cos(a * Mathf.PI / 2);
		case Type.SineOut:
			return Mathf.Sin(a * Mathf.PI / 2);
		default:
			throw new ArgumentOutOfRangeException ();
		}
	}
}
