/*
 * Shared helpers: logging shortcuts that forward to Log, UI alpha setting, clockwise angle math,
 * in-place array rotation and list shuffling. The rotation helpers share one pattern: save the
 * elements that would wrap around into a buffer, slide the rest over, then write the buffer into
 * the freed end.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods {
    /// <summary>
    /// One generator is shared by every Shuffle call rather than created per call.
    /// </summary>
    private static System.Random rng = new System.Random();

    public static void log1(this MonoBehaviour component) {
	}

	public static void log1(this LevelResourcesManager component, String s) {
		Log.log(s);
	}

	public static void log1(this MonoBehaviour component, String s,params object[] args) {

		Log.log(s, args);
	}

	/// <summary>
	/// Color is a struct, so the copy is changed and then assigned back to take effect.
	/// </summary>
	public static void SetAlpha(this Graphic image, float alpha)
	{
		Color newColor = image.color;
		newColor.a = alpha;
		image.color = newColor;
	}

	public static void PlayMethod(this Animation component){
		component.Play ();
	}

    /// <summary>
    /// Clockwise angle from straight up to the direction pointing from baseVector to targetVector.
    /// </summary>
    public static float Get360AngleFromRelative(Vector2 baseVector, Vector2 targetVector)
    {
        Vector2 relative = targetVector - baseVector;
        return Get360Angle(Vector2.up, new Vector2(relative.x, relative.y));
    }

    /// <summary>
    /// Vector2.Angle gives an unsigned 0–180 result; a positive cross z means to lies
    /// counterclockwise from from, so that side is mapped to 180–360. Example with from = up: right
    /// gives 90, left gives 270.
    /// </summary>
    public static float Get360Angle(Vector2 from, Vector2 to)
    {
        var angle = Vector2.Angle(from, to);
        if (Vector3.Cross(from, to).z > 0)
        {
            angle = 360 - angle;
        }

        return angle;
    }

    /// <summary>
    /// Rotates in place and returns the same array: a positive shift moves elements toward higher
    /// indices with wrap-around, a negative one toward lower. Example: [a,b,c,d,e] with shift 2
    /// gives [d,e,a,b,c], shift -1 gives [b,c,d,e,a], and shift 7 acts as 2.
    /// </summary>
    public static object[] ShiftArray(this object[] array, int shift)
    {
        bool left = shift < 0;

        if (shift != 0)
        {
            // The modulo drops whole turns, so a shift that is a multiple of the length leaves the
            // array unchanged.
            int count = Mathf.Abs(shift % array.Length);
            if (count > 0)
            {
                object[] buffer = new object[count];
                if (left)
                {
                    Array.Copy(array, 0, buffer, 0, count);
                    Array.Copy(array, count, array, 0, array.Length-count);
                    Array.Copy(buffer, 0, array, array.Length-count, buffer.Length);
                }
                else
                {
                    Array.Copy(array, array.Length - count, buffer, 0, count);
                    Array.Copy(array, 0, array, count, array.Length - count);
                    Array.Copy(buffer, 0, array, 0, buffer.Length);
                }
            }
        }
        return array;
    }

	/// <summary>
	/// Same rotation as ShiftArray for Vector2; the buffer is object[], so copied elements are
	/// boxed and then unboxed on the way back.
	/// </summary>
	public static Vector2[] ShiftVectorArray(this Vector2[] array, int shift)
	{
		bool left = shift < 0;

		if (shift != 0)
		{
			int count = Mathf.Abs(shift % array.Length);
			if (count > 0)
			{
				object[] buffer = new object[count];
				if (left)
				{
					Array.Copy(array, 0, buffer, 0, count);
					Array.Copy(array, count, array, 0, array.Length-count);
					Array.Copy(buffer, 0, array, array.Length-count, buffer.Length);
				}
				else
				{
					Array.Copy(array, array.Length - count, buffer, 0, count);
					Array.Copy(array, 0, array, count, array.Length - count);
					Array.Copy(buffer, 0, array, 0, buffer.Length);
				}
			}
		}
		return array;
	}

    public static void ShiftArray(ref int[] array, int shift)
    {
        bool left = shift < 0;

        // Unlike the object[] version, an empty array is skipped here before the modulo.
        if (shift != 0 && array.Length > 0)
        {
            int count = Mathf.Abs(shift % array.Length);
            if (count > 0)
            {
                object[] buffer = new object[count];
                if (left)
                {
                    Array.Copy(array, buffer, count);
                    Array.Copy(array, count, array, 0, array.Length - count);
                    Array.Copy(buffer, 0, array, array.Length - count, buffer.Length);
                }
                else
                {
                    Array.Copy(array, array.Length - count, buffer, 0, count);
                    Array.Copy(array, 0, array, count, array.Length - count);
                    Array.Copy(buffer, 0, array, 0, buffer.Length);
                }
            }
        }
    }

    //алгоритм Фишера — Йетса https://ru.wikipedia.org/wiki/Алгоритм_Фишера_—_Йетса

    public static void Shuffle<T>(this System.Collections.Generic.IList<T> list) {
        int n = list.Count;
        while (n > 1) {
            n--;
            // k lies in [0, n] inclusive, so an element may stay where it is; positions above n
            // are already final.
            int k = rng.Next(n + 1);
            T value = list [k];
            list [k] = list [n];
            list [n] = value;
        }
    }
}
