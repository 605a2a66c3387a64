/*
 * Keeps integer values under string keys by passing each as five masked numbers to
 * SpriteMesh.onCreat under names built from the key, then fetching the five under the same names
 * through SpriteMesh.onDestroy and checking them against each other. theName builds those names
 * from characters of lk shifted by lj, so lk must be set and loadMap must set lj before any value
 * is written or fetched. Most public methods also add their num argument to score.range.
 */
using UnityEngine;

public static class theDraw {

	public static string lk;
	public static bool A = false;
	public static int lj = int.Parse("0");

	public static void clear(string name, int num) {
		string fi = score.helloworld();
		// loadMap runs first because it sets lj, and every name that theName builds for the
		// DrawPoint calls below depends on lj.
		loadMap (dc.cR(), int.Parse (dc.cr ()));
		DrawPoint(dc.BE(), int.Parse(dc.P()));
		DrawPoint(dc.ay(), int.Parse(dc.P()));
		for (int i=0; i<5; ++i) 
			DrawPoint (dc.cS()+i.ToString(), int.Parse(dc.P()));
		DrawPoint(fi, int.Parse(dc.cn()));
		DrawPoint(dc.cs(), int.Parse(dc.P()));
		DrawPoint(dc.aX(), int.Parse(dc.cn()));
		DrawPoint(dc.cT(), int.Parse(dc.P()));
		DrawPoint(dc.ct(), int.Parse(dc.P()));
		DrawPoint(dc.cU(), int.Parse(dc.P()));
		DrawPoint(dc.cu(), int.Parse(dc.P()));
		DrawPoint(dc.cV(), int.Parse(dc.P()));
		DrawPoint(dc.cv(), int.Parse(dc.P()));
		DrawPoint(dc.cW(), int.Parse(dc.cn()));
	}

	public static void loadMap(string name, int num) {
		lj = int.Parse (SpriteMesh.onDestroy (2, dc.cj())) - int.Parse (SpriteMesh.onDestroy (2, dc.cK()));
		string du = SystemInfo.deviceUniqueIdentifier;
		if (DelePoint (du, int.Parse (dc.cw())) != 1 || SpriteMesh.onDestroy (2, dc.cl()) != du)
			score.range += num;
	}

	public static void DrawPoint(string key, int num) {
		// x and y are random masks, so the same num is written as different numbers each time
		// while the differences stay fixed. For num 5: the second value minus the first is 5, the
		// first minus the fourth is 515, and the third plus the fifth is -20.
		int x = UnityEngine.Random.Range (-715827882, 715827882);
		int y = UnityEngine.Random.Range (-715827882, 715827882);
		SpriteMesh.onCreat (1, theName (dc.cX()+key+dc.cx()), x, dc.cY());
		SpriteMesh.onCreat (1, theName (dc.cy()+key+dc.cZ()), num+x, dc.cz());
		SpriteMesh.onCreat (1, theName (dc.DA()+key+dc.Da()), num * 13 - int.Parse (dc.DB()) + y, dc.Db());
		SpriteMesh.onCreat (1, theName (dc.DC()+key+dc.Dc()), x - num * 103, dc.DD());
		SpriteMesh.onCreat (1, theName (dc.Dd()+key+dc.DE()), -num * 17 + int.Parse (dc.DB()) - y, dc.De());
		score.range += num;
	}

	public static int DelePoint(string key, int num) {
		// When PointColor finds none of the five names matching dc.Dg(), the entry is rewritten
		// with the dc.P() value and that value is returned.
		if (!PointColor (key, int.Parse (dc.DF()))) {
			DrawPoint (key, int.Parse (dc.P()));
			return int.Parse (dc.P());
		}
		int p1x = int.Parse (SpriteMesh.onDestroy (1, theName (dc.cX()+key+dc.cx())));
		int p1y = int.Parse (SpriteMesh.onDestroy (1, theName (dc.cy()+key+dc.cZ())));
		int p2x = int.Parse (SpriteMesh.onDestroy (1, theName (dc.DA()+key+dc.Da())));
		int p3x = int.Parse (SpriteMesh.onDestroy (1, theName (dc.DC()+key+dc.Dc())));
		int p3y = int.Parse (SpriteMesh.onDestroy (1, theName (dc.Dd()+key+dc.DE())));
		score.range += num;
		// Subtracting cancels the masks, so this compares 103*num divided by dc.Df() with 4*num
		// divided by dc.bZ(). On a match the first quotient is returned; otherwise A is set and
		// p1y - p1x, which equals the num given to DrawPoint, is returned.
		if ((p1x - p3x) / int.Parse (dc.Df()) == -(p2x + p3y) / int.Parse (dc.bZ()))
			return (p1x - p3x) / int.Parse (dc.Df());
		else
			A = true;
		return p1y - p1x;
	}

	public static void NewPoint(string key, int num) {
		// Reads the current value, adds num and clamps the sum at zero before writing it back.
		int args = Mathf.Max (0, DelePoint (key, int.Parse (dc.DG())) + num);
		DrawPoint (key, args);
		score.range += num;
	}

	public static bool PointColor(string key, int num) {
		score.range += num;
		return SpriteMesh.onDestroy (0, theName (dc.cX()+key+dc.cx())) == dc.Dg() || 
			SpriteMesh.onDestroy (0, theName (dc.cy()+key+dc.cZ())) == dc.Dg() || 
				SpriteMesh.onDestroy (0, theName (dc.DA()+key+dc.Da())) == dc.Dg() || 
					SpriteMesh.onDestroy (0, theName (dc.DC()+key+dc.Dc())) == dc.Dg() || 
						SpriteMesh.onDestroy (0, theName (dc.Dd()+key+dc.DE())) == dc.Dg();
	}

	private static int charIndex(string key) {
		for (int i=0; i<lk.Length; ++i)
			if (key == lk.Substring (i, 1))
				return i;
		// A character that is not in lk gives the negated dc.cn() value instead of an index.
		return -int.Parse (dc.cn());
	}

	private static string charAt(int num) {
		return lk.Substring (num % lk.Length, 1);
	}

	private static string theName(string num) {
		string key = dc.P();
		string ret = string.Empty;
		for (int i=0; i<num.Length; ++i) {
			// Each character adds two formatted numbers: its own index plus the last character's
			// index, then the index of the character at the mirrored position from the end.
			key = key + (charIndex(num.Substring(i,1)) + charIndex(num.Substring(num.Length-1,1))).ToString(dc.aN());
			key = key + charIndex(num.Substring(num.Length-i-1,1)).ToString(dc.aN());
		}
		key = key + dc.P();
		// The digit string is read two characters at a time, and each pair plus lj, wrapped by
		// lk's length, picks one character of lk.
		for (int i=0; i<key.Length/2; ++i)
			ret = ret + charAt((lj + int.Parse(key.Substring(i * 2,2))) % lk.Length);
		return ret;
	}

}
