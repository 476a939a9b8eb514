// NGUI replacement: a small working stand-in for the UI toolkit's helpers.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}
}
