using UnityEngine;

/// <summary>
/// The storage under theDraw, over PlayerPrefs. Mode 0 tells whether a slot is there (dc.Dg() when
/// it is), mode 1 reads a slot's number as text, mode 2 reads a plain saved string.
/// </summary>
public static class SpriteMesh
{
	public static void onCreat(int mode, string key, int value, string tag)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static string onDestroy(int mode, string key)
	{
		if (mode == 0)
			return PlayerPrefs.HasKey(key) ? dc.Dg() : string.Empty;
		if (mode == 1)
			return PlayerPrefs.GetInt(key).ToString();
		return PlayerPrefs.GetString(key);
	}
}
