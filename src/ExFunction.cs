/*
 * Static helpers for reference null checks, thousands formatting, angle and vector conversion,
 * removing children and UTF-8 conversion.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;

public static class ExFunction
{

	public static bool IsNull(this UnityEngine.Object _obj)
	{
		// Compares the reference only, not Unity's overloaded ==, so a destroyed but still
		// referenced object is not null here.
		return object.ReferenceEquals(_obj, null);
	}

	public static string GetThousandCommaText(int _n)
	{
		// Gives 1234567 as "1,234,567", using the current culture's separator. Zero gives an empty
		// string.
		return string.Format("{0:#,###}", _n);
	}

	public static float Vector2ToDegree(Vector2 _vec)
	{
		// Result lies in -180 to 180. For example, (0, 1) gives 90.
		float fDegree = Mathf.Atan2(_vec.y, _vec.x) * 180.0f / Mathf.PI;

		return fDegree;
	}

	public static Vector2 DegreeToVector2(float degree)
	{
		return RadianToVector2(degree * Mathf.Deg2Rad);
	}

	public static Vector2 RadianToVector2(float radian)
	{
		return new Vector2(Mathf.Cos(radian), Mathf.Sin(radian));
	}

	public static void DeleteChild(GameObject _objParent)
	{
		if (0 < _objParent.transform.childCount)
		{
			while (0 < _objParent.transform.childCount)
			{
				Transform child = _objParent.transform.GetChild(0);
				// Destroy is deferred, so detaching first lowers childCount. Without it,
				// GetChild(0) would keep returning the same child and the loop would never end.
				child.SetParent(null);
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}

	public static byte[] StringToBytes(string stringToConvert)
	{
		return System.Text.Encoding.UTF8.GetBytes(stringToConvert);
	}

	public static string BytesToString(byte[] bytes)
	{
		return System.Text.Encoding.UTF8.GetString(bytes);
	}

}
