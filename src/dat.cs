/*
 * Holds three shared static 7 by 21 integer tables. e() fills every cell through
 * theDraw.DelePoint, using a key built from a dc text plus the row and formatted column numbers
 * and a second argument parsed from a dc string, and logs each triple of values.
 */
using UnityEngine;

public static class dat
{
	public static int[,] A = new int[7, 21];
	public static int[,] a = new int[7, 21];
	public static int[,] B = new int[7, 21];
	public static string dt;
	public static void e()
	{
		for (int i = 0; i < 21; i++)
		{
			for (int j = 0; j < 7; j++)
			{
				dat.A[j, i] = theDraw.DelePoint(dc.CN() + j.ToString() + i.ToString(dc.aN()), int.Parse(dc.Cn()));
				dat.a[j, i] = theDraw.DelePoint(dc.bh() + j.ToString() + i.ToString(dc.aN()), int.Parse(dc.CO()));
				dat.B[j, i] = theDraw.DelePoint(dc.bi() + j.ToString() + i.ToString(dc.aN()), int.Parse(dc.Co()));
				Debug.Log(dat.A[j, i] + dc.CU() + dat.a[j, i] + dc.CU() + dat.B[j, i]);
			}
		}
		// After loading, cell [0,0] of A is forced to 1 whatever was stored.
		dat.A[0, 0] = 1;
	}
}
