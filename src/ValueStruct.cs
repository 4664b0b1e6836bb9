/*
 * A serializable holder with one field per kind of value, set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public struct ValueStruct
{
	public bool Bool;
	public int Int;
	public float Float;
	public string String;
	public Vector2 Vector2;
	public RectTransform rect;
}
