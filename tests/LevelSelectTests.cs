/*
 * Drives the level-select controller LevelsChange by tapping buttons found by name, then checks
 * its fields, the sprites its renderers show and the values saved through theDraw. Build saves the
 * start stage and runs the loading scene once. It then registers 36 tool prefabs (styles 0 to 2 by
 * tools 0 to 11) and fills every controller array with fresh renderers, animators, transforms and
 * sprites, sized to the highest index the tests read. Each test boots the scenes, seeds saved
 * values with theDraw.DrawPoint, builds and steps once so Start runs. It then taps and reads shown
 * numbers back with Num.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The level-select scene (LevelsChange) with its stages (StageInfo, theData), tapped through the host.</summary>
public class LevelSelectTests
{
	/// <summary>
	/// Count of buttons placed by the one-argument Button, used to pick the next grid cell. xUnit
	/// makes a new instance for each test, so every test starts again at cell zero.
	/// </summary>
	int n;

	/// <summary>
	/// Each renderer gets its own GameObject, so enabling or hiding one slot leaves the others as
	/// they are.
	/// </summary>
	static SpriteRenderer[] R(int count)
	{
		SpriteRenderer[] r = new SpriteRenderer[count];
		for (int i = 0; i < count; i++) r[i] = new GameObject("r" + i).AddComponent<SpriteRenderer>();
		return r;
	}

	/// <summary>
	/// Each animator's object also carries an AudioSource. The tests count plays on it through
	/// .audio, as with ew[i].audio, and Build takes er and fa from it.
	/// </summary>
	static Animator[] An(int count)
	{
		Animator[] a = new Animator[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = new GameObject("an" + i);
			go.AddComponent<AudioSource>();
			a[i] = go.AddComponent<Animator>();
		}
		return a;
	}

	static Transform T() { return new GameObject("t").transform; }

	/// <summary>
	/// Num maps a sprite back to its digit with Array.IndexOf, so every sprite in a set must be a
	/// distinct object.
	/// </summary>
	static Sprite[] S(int count) { return Scenes.Sprites(count); }

	/// <summary>The loading scene: it loads the scene named in the save.</summary>
	static void Load()
	{
		// The loading scene is run for a single step and then destroyed. This keeps its timed
		// fallback, shown in the loading test of ScenesTests, from changing LevelAsked later in a
		// long test.
		GameObject loading = new GameObject("loading");
		loading.AddComponent<loadingMap>();
		Host.Step();
		UnityEngine.Object.Destroy(loading);
	}

	/// <summary>
	/// The level select as the menu opens it through the loading scene: its controller with every array
	/// the code indexes, and a preview prefab per style and tool.
	/// </summary>
	LevelsChange Build()
	{
		// The loading scene loads the name saved here, so the controller starts as it does after
		// the menu's play button, which saves STAGE_START.
		PlayerPrefs.SetString(DwarvenString.STAGE_NAME, DwarvenString.STAGE_START);
		Load();
		for (int s = 0; s < 3; s++)
			for (int t = 0; t < 12; t++)
			{
				// The prefab name ends in the style digit and the two-digit tool number, so s = 1
				// and t = 5 give "105", the prefab the bench test loads and changes later. The
				// price follows 100 * s + 20 + t, so style 0, tool 3 costs 23.
				theTools p = Host.Prefab(dc.aH() + s + t.ToString("00")).AddComponent<theTools>();
				p.MinDamage = 20;
				p.MaxDamage = 10 + t;
				p.FireInterval = 0.5f;
				p.Price = 100 * s + 20 + t;
				p.Range = 150;
				p.SellValue = 60;
			}
		GameObject go = new GameObject("levels");
		go.AddComponent<AudioSource>();
		LevelsChange l = go.AddComponent<LevelsChange>();
		l.A = R(1)[0];
		l.et = R(1)[0];
		l.ex = R(1)[0];
		l.fd = R(1)[0];
		// Array sizes follow the slots the tests read: eu has 22 slots because the bench test
		// reads index 21 for the equipped count.
		l.eu = R(22);
		l.ey = R(8);
		l.ez = R(9);
		l.fb = R(8);
		l.C = R(13);
		l.c = R(14);
		l.D = R(6);
		l.d = R(12);
		l.E = R(12);
		l.F = R(10);
		l.f = R(30);
		l.G = R(5);
		l.g = R(5);
		l.H = R(5);
		l.eq = An(13);
		l.ew = An(8);
		l.fn = An(3);
		l.fc = An(1)[0];
		l.fe = An(1)[0];
		l.fh = An(1)[0];
		l.er = An(1)[0].audio;
		l.fa = An(1)[0].audio;
		l.es = T();
		l.a = T();
		l.B = T();
		l.b = T();
		l.fj = T();
		l.fk = T();
		l.fl = T();
		l.fm = T();
		l.fp = T();
		l.gd = T();
		l.gf = T();
		l.ev = new Transform[3];
		// Three style buttons, 40 apart on x. The bench test taps ev[1] and expects it raised 10
		// above ev[0].
		for (int i = 0; i < 3; i++) l.ev[i] = Button(dc.bN() + "__" + (i + 1), 500 + 40 * i, -300).transform;
		l.fi = new Transform[7];
		// Seven kind tabs, 30 apart on y. The gem test expects the tapped tab fi[2] to be moved 40
		// to the right of fi[0].
		for (int i = 0; i < 7; i++) l.fi[i] = Button(dc.CE() + i, -600, -300 + 30 * i).transform;
		l.ff = new Sprite();
		l.fg = new Sprite();
		l.ga = new Sprite();
		l.fr = S(13);
		l.fs = S(10);
		l.ft = S(3);
		l.fu = S(70);
		l.fv = S(2);
		l.fw = S(12);
		l.fx = S(10);
		l.fy = S(12);
		l.fz = S(2);
		l.gb = "0";
		l.gy = new[] { 1, 12, 23, 34, 45, 56, 60, 11, 22, 33, 44, 55 };
		l.gz = new[] { 0, 15, 30, 45, 60, 75, 90, 105, 120, 150, 8, 12 };
		return l;
	}

	static GameObject Button(string name, float x, float y)
	{
		GameObject go = Scenes.Make(name, new Vector3(x, y, 0));
		Scenes.Box(go, 20, 20);
		return go;
	}

	/// <summary>A button in the next free cell of a grid over the top of the screen.</summary>
	GameObject Button(string name) { return Button(name, -500 + 25 * (n % 40), 340 - 25 * (n++ / 40)); }

	/// <summary>
	/// The button is made and tapped at once. A repeated name makes a second object in the next
	/// cell.
	/// </summary>
	GameObject Tap(string name) { return Tap(Button(name)); }

	static GameObject Tap(GameObject go)
	{
		Scenes.TapCentred(go.transform.position);
		return go;
	}

	/// <summary>
	/// Tool(3) ends in "_03", and Tool(10) ends in "_10".
	/// </summary>
	static string Tool(int t) { return dc.bj() + "_" + t.ToString("00"); }

	/// <summary>The number that these renderers show, read as indices into the digit set, hidden slots skipped.</summary>
	static string Num(Sprite[] set, SpriteRenderer[] r, int from, int count)
	{
		// Only enabled renderers that have a sprite add a digit, so blank leading slots drop out:
		// the two level slots showing a hidden slot and the digit 5 read "5". A sprite that is not
		// in the set appends -1, the Array.IndexOf miss value.
		string s = string.Empty;
		for (int i = from; i < from + count; i++)
			if (r[i].enabled && r[i].sprite != null) s += Array.IndexOf(set, r[i].sprite);
		return s;
	}

	/// <summary>
	/// A key that was never saved reads as 0, just as a saved zero does.
	/// </summary>
	static int Get(string key) { return theDraw.DelePoint(key, 0); }

	/// <summary>A stage button: its StageInfo reads the saved clears as it wakes.</summary>
	StageInfo Stage(string level, int kind, int cost)
	{
		// The button is named DATA plus the level code. The stage test later finds this same
		// string as the scene to load and as the saved STAGE_NAME.
		GameObject go = Button(DwarvenString.DATA + level);
		// The Animator is added before StageInfo, so it is already present when StageInfo wakes.
		// The stage test reads anim.speed right after this call.
		go.AddComponent<Animator>();
		StageInfo s = go.AddComponent<StageInfo>();
		s.infoValue = 7;
		// The kind picks the payment: kind 1 is paid from the BE count (35 becomes 5 for cost 30)
		// and kind 2 from the ay count (3 becomes 0 for cost 3).
		s.infoValue2 = kind;
		s.infoValue3 = cost;
		s.infoSprite1 = new Sprite();
		s.infoSprite8 = new Sprite();
		return s;
	}

	[Fact]
	public void PanelsTurnAndTheWorldSavedByTheScoreScreenOpensFirst()
	{
		Scenes.Boot();
		// The score screen's next button saves the world digit of the next stage; the world opens once.
		PlayerPrefs.SetInt(DwarvenString.NEXT_NAME, 2);
		// A new save keeps this object in Start; the gem panel removes it for good.
		GameObject fresh = Scenes.Make(dc.aY(), Vector3.zero);
		LevelsChange l = Build();
		// The clock is read before and after the step. The Contains check therefore still passes
		// if the minute rolls over during Host.Step.
		string clock = DateTime.Now.ToString("Hmm");
		Host.Step();
		Assert.Equal(2, l.gi);
		Assert.Equal(dc.av(), l.eq[2].state);
		Assert.Same(l.fr[2], l.ex.sprite);
		Assert.Equal(8, PlayerPrefs.GetInt(DwarvenString.NEXT_NAME));
		Assert.Contains(Num(l.fs, l.c, 10, 4), new[] { clock, DateTime.Now.ToString("Hmm") });

		// BJ steps gi up and BK steps it down: 2 goes to 3, then 3 goes to 2, 1 and 0. From 0, BK
		// wraps to 8, and from 8, BJ goes back to 0.
		Tap(dc.BJ());
		Assert.Equal(3, l.gi);
		Assert.Equal(dc.Bj(), l.eq[2].state);
		Assert.Same(l.fr[3], l.ex.sprite);
		Tap(dc.BK());
		Tap(dc.BK());
		Tap(dc.BK());
		Assert.Equal(0, l.gi);
		Tap(dc.BK());
		Assert.Equal(8, l.gi);
		Tap(dc.BJ());
		Assert.Equal(0, l.gi);
		Tap(dc.Bk());
		Assert.Equal(9, l.gi);
		Tap(dc.BJ());
		Assert.Equal(8, l.gi);
		Tap(dc.BL());
		Assert.Equal(11, l.gi);
		Assert.True(fresh == null);
		Assert.Equal(0, Get(dc.aX()));
		Tap(dc.Bs());
		Assert.Equal(10, l.gi);
		// Application.platform and WapsUnitySDK.nv are static. Only Android with nv false lands Bs
		// on 12, and nv is set back to false straight after so later taps take the usual path.
		Application.platform = RuntimePlatform.Android;
		Tap(dc.Bk());
		Tap(dc.Bs());
		Assert.Equal(12, l.gi);
		WapsUnitySDK.nv = true;
		Tap(dc.Bs());
		WapsUnitySDK.nv = false;
		Assert.Equal(10, l.gi);
		Assert.Equal(dc.av(), l.eq[10].state);

		Tap(dc.Bz());
		// The sound toggle is only checked after a step. SOUND goes 1, 0, 1 and A follows with
		// fv[1] and then fv[0].
		Host.Step();
		Assert.Equal(0, PlayerPrefs.GetFloat(DwarvenString.SOUND));
		Assert.Same(l.fv[1], l.A.sprite);
		Tap(dc.Bz());
		Host.Step();
		Assert.Equal(1, PlayerPrefs.GetFloat(DwarvenString.SOUND));
		Assert.Same(l.fv[0], l.A.sprite);

		// Each of these buttons is tapped twice, and only the state after the second tap is
		// checked.
		Tap(dc.Bq());
		Tap(dc.Bq());
		Assert.Equal(dc.BR(), l.fn[2].state);
		Assert.Equal(1, l.fo);
		Tap(dc.Br());
		Tap(dc.Br());
		Assert.Equal(dc.BS(), l.fn[0].state);
		Assert.Equal(dc.BS(), l.fn[1].state);
		Assert.Equal(0, l.fo);

		// The bA tap asks for the dwarven scene first. The next loading step then loads ba(), the
		// name now saved under STAGE_NAME.
		Tap(dc.bA());
		Assert.Equal(DwarvenString.DWARVEN_SCENE, Host.LevelAsked);
		Load();
		Assert.Equal(dc.ba(), Host.LevelAsked);
	}

	[Fact]
	public void ToolBenchShowsUnlocksEquipsAndStyles()
	{
		Scenes.Boot();
		// The seeds are level 5 for tool 03, slot 0 holding 1 (that is, tool 0) and a BE count of
		// 40.
		theDraw.DrawPoint(dc.ah() + "03", 5);
		theDraw.DrawPoint(dc.al() + "0", 1);
		theDraw.DrawPoint(dc.BE(), 40);
		LevelsChange l = Build();
		Host.Step();
		GameObject pick = Tap(Tool(3));
		Assert.Equal(3, l.gj);
		Assert.Equal(pick.transform.position, l.a.position);
		// The preview is named by gk and then the tool number: "13" here and "210" after style
		// ev[1] and tool 10. The stats come from loop style gk - 1, so the price is 100 * 0 + 20 +
		// 3 = 23.
		Assert.Equal("13", l.gg.name);
		Assert.Same(l.es, l.gg.transform.parent);
		Assert.Same(l.fw[3], l.et.sprite);
		// Level 5; damage 20 to 33, grown to 25 (5 % a level) and 46 (8 % a level); interval 0.5;
		// price 23; range 150; sell 60; one tool equipped.
		Assert.Equal("5", Num(l.fx, l.eu, 0, 2));
		Assert.Equal("2033", Num(l.fx, l.eu, 2, 4));
		Assert.Equal("2546", Num(l.fx, l.eu, 6, 4));
		Assert.Equal("05023150", Num(l.fx, l.eu, 10, 8));
		Assert.Equal("60", Num(l.fx, l.eu, 18, 3));
		Assert.Equal("1", Num(l.fx, l.eu, 21, 1));
		Assert.True(l.E[0].enabled);
		Assert.Equal("45", Num(l.fs, l.D, 1, 3));
		Assert.Same(l.ff, l.D[4].sprite);
		Assert.True(l.D[5].enabled && l.d[3].enabled);

		// With 40 in BE the unlock is refused (ew[1] plays) and the unlock key stays 0. After
		// NewPoint the same tap unlocks tool 3, leaves 5, hides the price renderers D[5] and d[3]
		// and collapses D[0].
		Tap(dc.bl());
		Assert.Equal(dc.BY(), l.ew[1].state);
		Assert.Equal(0, Get(dc.Ba() + "03"));
		theDraw.NewPoint(dc.BE(), 10);
		Tap(dc.bl());
		Assert.Equal(1, Get(dc.Ba() + "03"));
		Assert.Equal(5, Get(dc.BE()));
		Assert.False(l.D[5].enabled || l.d[3].enabled);
		Assert.Equal(Vector3.zero, l.D[0].transform.localScale);

		// Tapping the tool that is already selected equips it into the first free slot, saved as
		// the tool number plus one: slot 1 becomes 4 for tool 3, so 0 means empty. Tapping again
		// unequips it.
		Tap(Tool(3));
		Assert.Equal(4, Get(dc.al() + "1"));
		Assert.True(l.E[3].enabled);
		Assert.Equal("2", Num(l.fx, l.eu, 21, 1));
		Tap(Tool(3));
		Assert.Equal(0, Get(dc.al() + "1"));
		Assert.False(l.E[3].enabled);

		// Tools 10 and 11 are paid in gems.
		Tap(Tool(10));
		// fg in D[4] replaces the ff shown for tool 3. With 0 in ay the unlock is refused with
		// ew[2]; with 9 in ay it leaves 1, so it took 8 and left BE at 5.
		Assert.Same(l.fg, l.D[4].sprite);
		Tap(dc.bl());
		Assert.Equal(dc.BY(), l.ew[2].state);
		theDraw.DrawPoint(dc.ay(), 9);
		Tap(dc.bl());
		Assert.Equal(1, Get(dc.Ba() + "10"));
		Assert.Equal(1, Get(dc.ay()));
		Assert.Equal(5, Get(dc.BE()));

		Tap(l.ev[1].gameObject);
		// Style buttons are numbered from one, so ev[1] sets gk to 2. Tool 10 then reads loop
		// style 1: 100 * 1 + 20 + 10 = 130.
		Assert.Equal(2, l.gk);
		Assert.Equal("210", l.gg.name);
		Assert.Equal("130", Num(l.fx, l.eu, 12, 3));
		Assert.Equal(l.ev[0].position.y + 10, l.ev[1].position.y);

		// A damage of 100 or more shows its last two digits.
		theTools strong = ((GameObject)Resources.Load(dc.aH() + "105")).GetComponent<theTools>();
		strong.MinDamage = 47;
		strong.MaxDamage = 58;
		Tap(Tool(5));
		Assert.Equal("4705", Num(l.fx, l.eu, 2, 4));
	}

	[Fact]
	public void UpgradeShowsTheOddsAndRollsTheLevel()
	{
		Scenes.Boot();
		// Gem keys are Bc plus the kind digit and the level digit: "30" is kind 3 at level 0 and
		// "41" is kind 4 at level 1. Their sprites are fu[kind * 10 + level], for example fu[41].
		theDraw.DrawPoint(dc.ah() + "03", 5);
		theDraw.DrawPoint(dc.Ba() + "03", 1);
		theDraw.DrawPoint(dc.BE(), 10);
		theDraw.DrawPoint(dc.Bc() + "30", 1);
		theDraw.DrawPoint(dc.Bc() + "41", 1);
		LevelsChange l = Build();
		Host.Step();
		Tap(Tool(3));
		Tap(dc.bn() + dc.bO());
		Assert.True(l.gp);
		Assert.Equal(new Vector3(0.0035f, 0.0035f, 0.01f), l.B.localScale);
		Assert.Same(l.fy[3], l.fb[0].sprite);
		// Tool 3 takes gems of kinds 3 and 4. At level 5 with gem levels 0 and 0 the weights 95, 40
		// and 60 give 487, 205 and 308 per thousand; the second gem is missing.
		Assert.Same(l.fu[30], l.fb[1].sprite);
		Assert.Same(l.fu[40], l.fb[2].sprite);
		Assert.Equal("500487205308", Num(l.fx, l.C, 0, 13));
		Assert.Same(l.fz[1], l.fb[3].sprite);
		Assert.True(l.fb[7].enabled);
		// Raising the second pick to level 1 finds the stocked kind-4 gem, so fz[0] replaces fz[1]
		// and the odds move to 492, 206 and 302.
		Tap(dc.bn() + dc.bQ());
		Assert.Equal("501492206302", Num(l.fx, l.C, 0, 13));
		Assert.Same(l.fu[41], l.fb[2].sprite);
		Assert.Same(l.fz[0], l.fb[3].sprite);

		// Whatever the result, the roll spends both gems and all 10 of BE.
		Tap(dc.bn() + dc.br());
		Assert.Equal(dc.br(), l.fe.state);
		Assert.Equal(dc.BY(), l.fc.state);
		// The result sprite is ft[0], ft[1] or ft[2] for success, keep or fail: level 6, 5 or 4.
		Assert.Equal(6 - Array.IndexOf(l.ft, l.fd.sprite), Get(dc.ah() + "03"));
		Assert.Equal(0, Get(dc.Bc() + "30") + Get(dc.Bc() + "41") + Get(dc.BE()));
		int level = Get(dc.ah() + "03");
		// The next roll is refused with ew[1] while BE is empty. Once BE is refilled, it is
		// refused with ew[0] for the missing gems, and the level and BE both stay as they were.
		Tap(dc.bn() + dc.br());
		Assert.Equal(dc.BY(), l.ew[1].state);
		theDraw.DrawPoint(dc.BE(), 10);
		Tap(dc.bn() + dc.br());
		Assert.Equal(dc.BY(), l.ew[0].state);
		Assert.Equal(level, Get(dc.ah() + "03"));
		Assert.Equal(10, Get(dc.BE()));
		Tap(dc.bn() + dc.bP());
		Assert.False(l.gp);
		Assert.Equal(Vector3.zero, l.B.localScale);
	}

	[Fact]
	public void GemsArePickedCombinedSplitTradedAndBought()
	{
		Scenes.Boot();
		// The seeds are 325 in BE, 33 in ay and three gems of kind 2 at level 3.
		theDraw.DrawPoint(dc.BE(), 325);
		theDraw.DrawPoint(dc.ay(), 33);
		theDraw.DrawPoint(dc.Bc() + "23", 3);
		LevelsChange l = Build();
		Host.Step();
		Tap(l.fi[2].gameObject);
		Assert.Equal(2, l.gl);
		Assert.Equal(l.fi[0].position.x + 40, l.fi[2].position.x);
		// The kind-2 tab lists its levels by sprite, with fu[29] being kind 2, level 9. f[9..11]
		// then shows the three stocked gems.
		Assert.Same(l.fu[29], l.F[9].sprite);
		Assert.Equal("3", Num(l.fs, l.f, 9, 3));
		GameObject pick = Tap(dc.Ch() + dc.Cj());
		Assert.Equal(3, l.gm);
		Assert.Equal(pick.transform.position, l.fk.position);
		// CF turns two level-3 gems into one level-4 gem (3 becomes 1, and level 4 gains 1). CG
		// then turns one level-3 gem into two level-2 gems.
		Tap(dc.CF());
		Assert.Equal(1, Get(dc.Bc() + "23"));
		Assert.Equal(1, Get(dc.Bc() + "24"));
		Tap(dc.CG());
		Assert.Equal(0, Get(dc.Bc() + "23"));
		Assert.Equal(2, Get(dc.Bc() + "22"));
		Assert.Equal("201", Num(l.fs, l.f, 6, 9));

		GameObject trade = Button(dc.BX());
		trade.AddComponent<AudioSource>();
		Tap(trade);
		// One trade moves 1 from ay to BE as 100: 33 becomes 32, and 325 becomes 425.
		Assert.Equal(32, Get(dc.ay()));
		Assert.Equal(425, Get(dc.BE()));
		Assert.Equal(dc.By(), l.fh.state);

		// Four packs cost 5, 20, 80 and 320 coins, two cost 12 and 20 gems.
		string[] packs = { dc.bv(), dc.bw(), dc.bY(), dc.bz(), dc.CB(), dc.CC() };
		int[] levels = { 0, 2, 4, 6, 8, 9 };
		for (int p = 0; p < 6; p++)
		{
			int got = 0;
			// The gem count at the pack's level, summed over all seven kinds, is taken before and
			// after each tap, so got is the number of gems the pack adds whatever kinds it picks.
			for (int k = 0; k < 7; k++) got -= Get(dc.Bc() + k + levels[p]);
			Tap(packs[p]);
			for (int k = 0; k < 7; k++) got += Get(dc.Bc() + k + levels[p]);
			Assert.Equal(5, got);
			Assert.True(l.gp);
			Assert.Equal(Vector3.one, l.fj.localScale);
			// fu holds ten sprites per kind, so the index modulo 10 is the level every gem in the
			// pack must share.
			foreach (SpriteRenderer g in l.G) Assert.Equal(levels[p], Array.IndexOf(l.fu, g.sprite) % 10);
			Tap(dc.CH());
			Assert.False(l.gp);
		}
		// The packs drain both balances exactly: 425 - (5 + 20 + 80 + 320) = 0 and 32 - (12 + 20)
		// = 0.
		Assert.Equal(0, Get(dc.BE()) + Get(dc.ay()));
	}

	[Fact]
	public void StagesShowTheirClearsAndArePaidAndEntered()
	{
		Scenes.Boot();
		// Stage 001 has a count of 5 but no clear, 002 is cleared with a time of 87 and a count of
		// 2, and 003 has nothing saved.
		theDraw.DrawPoint(DwarvenString.StageCount + "001", 5);
		theDraw.DrawPoint(DwarvenString.STAGE_CLEAR + "002", 1);
		theDraw.DrawPoint(DwarvenString.TIME_POINT + "002", 87);
		theDraw.DrawPoint(DwarvenString.StageCount + "002", 2);
		StageInfo cup = Stage("001", 0, 0), halo = Stage("002", 1, 30), locked = Stage("003", 0, 0);
		Assert.Equal(DwarvenString.CUP_EFFECT + "(Clone)", cup.lock_effect.name);
		Assert.Equal(DwarvenString.HALO_EFFECT1 + "(Clone)", halo.lock_effect.name);
		Assert.Equal(DwarvenString.LOCK_EFFECT + "(Clone)", locked.lock_effect.name);
		Assert.Same(locked.transform, locked.lock_effect.transform.parent);
		Assert.Equal(0, locked.anim.speed);
		LevelsChange l = Build();
		Host.Step();
		// With no tool equipped, the stage panel stays shut and ew[7] plays.
		Tap(halo.gameObject);
		Assert.False(l.gp);
		Assert.Equal(dc.BY(), l.ew[7].state);
		// Tool 0 is free: unlock it and equip it.
		Tap(dc.bl());
		Tap(Tool(0));
		Tap(locked.gameObject);
		Assert.False(l.gp);
		Tap(halo.gameObject);
		Assert.True(l.gp);
		Assert.Equal(Vector3.one * 1.6f, l.b.localScale);
		Assert.Equal(Vector3.one * 0.4f, l.fp.localScale);
		Assert.Equal("30", Num(l.fs, l.g, 0, 4));
		Assert.Same(l.ff, l.g[4].sprite);
		Assert.Same(halo.infoSprite1, l.ey[0].sprite);
		Assert.Same(halo.infoSprite8, l.ey[7].sprite);
		Assert.Equal("787", Num(l.fs, l.ez, 0, 6));
		Assert.Equal("2", Num(l.fx, l.ez, 6, 3));
		// Entering before paying plays ew[3], and paying with 0 in BE plays ew[1]. After the
		// payment of 30 from 35, the price panel fp collapses to zero scale.
		Tap(dc.bE());
		Assert.Equal(dc.BY(), l.ew[3].state);
		Tap(dc.bb());
		Assert.Equal(dc.BY(), l.ew[1].state);
		theDraw.DrawPoint(dc.BE(), 35);
		Tap(dc.bb());
		Assert.Equal(5, Get(dc.BE()));
		Assert.Equal(Vector3.zero, l.fp.localScale);
		// A paid stage can be entered: the scene request goes through the dwarven scene, and
		// loading then opens DATA + "002".
		Tap(dc.bE());
		Assert.Equal(DwarvenString.DWARVEN_SCENE, Host.LevelAsked);
		Assert.Contains("removeMiniAdAction", Host.Log);
		Load();
		Assert.Equal(DwarvenString.DATA + "002", Host.LevelAsked);

		// The next visit reads the cache of theData, which the score screen refreshes for a stage it
		// opens.
		theDraw.DrawPoint(DwarvenString.STAGE_CLEAR + "003", 1);
		Assert.Equal(0, Stage("003", 0, 0).stageScore);
		theData.flush(DwarvenString.DATA + "003");
		Assert.Equal(1, Stage("003", 0, 0).stageScore);
	}

	[Fact]
	public void PointsAreShownAndExchangedAndPurchasesWaitForTheSdk()
	{
		Scenes.Boot();
		LevelsChange l = Build();
		Host.Step();
		// GetPoints is asked at start. H[4] shows ga until a points message arrives.
		Assert.Contains("GetPoints", Host.Log);
		Assert.Same(l.ga, l.H[4].sprite);
		l.gameObject.SendMessage("updatePoints", "150");
		Host.Step();
		Assert.Equal("150", Num(l.fs, l.H, 0, 5));
		// 150 points are above the threshold of 100. The exchange adds 10 to ay, keeps the rest
		// "50" in ge and logs spendPointsAction. The display then follows the next updatePoints.
		Tap(dc.BT() + dc.BU());
		Assert.Equal(10, Get(dc.ay()));
		Assert.Equal("50", l.ge);
		Assert.Contains("spendPointsAction", Host.Log);
		l.gameObject.SendMessage("updatePoints", "50");
		Host.Step();
		Assert.Equal("50", Num(l.fs, l.H, 0, 5));
		Assert.Equal("10", Num(l.fs, l.c, 6, 4));

		string[,] calls = { { dc.Bu(), "AppOffersShowAction" }, { dc.BV(), "browserrShowAction" }, { dc.Bv(), "feedbackShowAction" } };
		for (int i = 0; i < 3; i++)
		{
			// The log is cleared before each tap, so Contains checks only the call made by that
			// button.
			Host.Log.Clear();
			Tap(dc.BT() + calls[i, 0]);
			Assert.Contains(calls[i, 1], Host.Log);
		}
		Host.Log.Clear();
		// Purchases only log BuyGoods and leave ay alone. The isbuySuccess callback is what adds
		// its amount: 10 + 20 = 30.
		foreach (string pack in new[] { dc.BM(), dc.BN(), dc.BO(), dc.BP() }) Tap(dc.Bl() + pack);
		Assert.Equal(4, Host.Log.FindAll(s => s == "BuyGoods").Count);
		Assert.Equal(10, Get(dc.ay()));
		l.gameObject.SendMessage("isbuySuccess", "20");
		Assert.Equal(30, Get(dc.ay()));

		Tap(dc.BT() + dc.BW());
		Assert.True(l.gp);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0.01f), l.gd.localScale);
		// The BJ tap while this panel is open still moves gi to 8.
		Tap(dc.BJ());
		Assert.Equal(8, l.gi);
		Tap(dc.BT() + dc.Bw());
		Assert.False(l.gp);
		Assert.Equal(Vector3.zero, l.gd.localScale);
	}

	[Fact]
	public void EquipFillsTheFirstFreeOfSixSlotsAndUnequipClearsEveryOne()
	{
		Scenes.Boot();
		// Slot values are tools plus one, so the seeds equip tools 1, 2, 1, 3, 4 and 5 and fill
		// all six slots. Tapping tool 9 twice therefore changes nothing.
		int[] slots = { 2, 3, 2, 4, 5, 6 };
		for (int i = 0; i < 6; i++) theDraw.DrawPoint(dc.al() + i, slots[i]);
		theDraw.DrawPoint(dc.Ba() + "01", 1);
		theDraw.DrawPoint(dc.Ba() + "09", 1);
		LevelsChange l = Build();
		Host.Step();
		Tap(Tool(9));
		Tap(Tool(9));
		for (int i = 0; i < 6; i++) Assert.Equal(slots[i], Get(dc.al() + i));
		// Tool 1 is in slots 0 and 2: it leaves both. A locked tool is not equipped.
		Tap(Tool(1));
		Tap(Tool(1));
		Assert.Equal(0, Get(dc.al() + "0") + Get(dc.al() + "2"));
		Assert.False(l.E[1].enabled);
		Assert.Equal("4", Num(l.fx, l.eu, 21, 1));
		// Tool 8 has no unlock key, so its second tap equips nothing. Tool 9 then fills slot 0,
		// the first slot freed, with 10 and leaves slot 2 empty.
		Tap(Tool(8));
		Tap(Tool(8));
		Tap(Tool(9));
		Tap(Tool(9));
		Assert.Equal(10, Get(dc.al() + "0"));
		Assert.Equal(0, Get(dc.al() + "2"));
		Assert.True(l.E[9].enabled);
		Assert.False(l.E[8].enabled);
	}

	[Fact]
	public void UpgradeNeedsAnUnlockedToolKeepsPicksInRangeAndEveryRollMatchesItsResult()
	{
		Scenes.Boot();
		theDraw.DrawPoint(dc.Ba() + "07", 1);
		theDraw.DrawPoint(dc.BE(), 400);
		theDraw.DrawPoint(dc.Bc() + "15", 1);
		// The seeds are one gem of kind 1 at level 5 and 31 gems of kind 1 at level 0, with 400 in
		// BE.
		theDraw.DrawPoint(dc.Bc() + "10", 31);
		LevelsChange l = Build();
		Host.Step();
		// Without a selected tool the upgrade panel stays shut and ew[3] plays.
		Tap(dc.bn() + dc.bO());
		Assert.False(l.gp);
		Assert.Equal(dc.BY(), l.ew[3].state);
		// Tool 7 takes two gems of kind 1.
		Tap(Tool(7));
		Tap(dc.bn() + dc.bO());
		// Ten bp taps stop gn at 9, and go stays at 0 after bR.
		for (int i = 0; i < 10; i++) Tap(dc.bn() + dc.bp());
		Tap(dc.bn() + dc.bR());
		Assert.Equal(9, l.gn);
		Assert.Equal(0, l.go);
		for (int i = 0; i < 4; i++) Tap(dc.bn() + dc.bq());
		// Level 0 with gem levels 5 and 0: weights 175, 25 and 0 give 875, 125 and 0; fail shows 1.
		Assert.Equal("05087412501", Num(l.fx, l.C, 0, 13));
		// The roll takes one gem from each picked stack: level 5 goes from 1 to 0 and level 0 from
		// 31 to 30.
		Tap(dc.bn() + dc.br());
		Assert.Equal(0, Get(dc.Bc() + "15"));
		Assert.Equal(30, Get(dc.Bc() + "10"));
		// Five bq taps bring the first pick down to level 0 as well.
		for (int i = 0; i < 5; i++) Tap(dc.bn() + dc.bq());
		// Two picks of one gem take two from its stack.
		bool[] seen = new bool[3];
		for (int i = 0; i < 15; i++)
		{
			int level = Get(dc.ah() + "07");
			Tap(dc.bn() + dc.br());
			int shown = Array.IndexOf(l.ft, l.fd.sprite);
			seen[shown] = true;
			Assert.Equal(level + 1 - shown, Get(dc.ah() + "07"));
		}
		Assert.Equal(new[] { true, true, true }, seen);
		Assert.Equal(0, Get(dc.Bc() + "10"));
		// Sixteen rolls in all cost 160, 10 each: 400 becomes 240.
		Assert.Equal(240, Get(dc.BE()));
		// With a single gem of the pair available, the roll is refused with ew[0] and the gem is
		// kept.
		theDraw.DrawPoint(dc.Bc() + "10", 1);
		Tap(dc.bn() + dc.br());
		Assert.Equal(dc.BY(), l.ew[0].state);
		Assert.Equal(1, Get(dc.Bc() + "10"));
	}

	[Fact]
	public void GemsAreRefusedWithoutStockOrPaymentAndAtTheEnds()
	{
		Scenes.Boot();
		theDraw.DrawPoint(dc.BE(), 4);
		theDraw.DrawPoint(dc.ay(), 11);
		theDraw.DrawPoint(dc.Bc() + "00", 1);
		theDraw.DrawPoint(dc.Bc() + "09", 2);
		LevelsChange l = Build();
		Host.Step();
		// With 4 in BE the 5-cost pack is refused with ew[1]. With 11 in ay the 12-cost pack is
		// refused with ew[2]. Neither tap opens a panel or spends anything.
		Tap(dc.bv());
		Assert.Equal(dc.BY(), l.ew[1].state);
		Tap(dc.CB());
		Assert.Equal(dc.BY(), l.ew[2].state);
		Assert.False(l.gp);
		Assert.Equal(15, Get(dc.BE()) + Get(dc.ay()));
		// A single level-0 gem cannot be combined (ew[0]), and level 0 cannot be split (ew[6]).
		// After the Cm pick, combining plays ew[5].
		Tap(dc.CF());
		Assert.Equal(dc.BY(), l.ew[0].state);
		Tap(dc.CG());
		Assert.Equal(dc.BY(), l.ew[6].state);
		Tap(dc.Ch() + dc.Cm());
		Tap(dc.CF());
		Assert.Equal(dc.BY(), l.ew[5].state);
		Tap(dc.Ch() + dc.CM());
		// The state is reset so that the check below sees a new ew[0] play from this split, not
		// the one left from the first combine.
		l.ew[0].state = null;
		Tap(dc.CG());
		Assert.Equal(dc.BY(), l.ew[0].state);
		Assert.Equal(1, Get(dc.Bc() + "00"));
		Assert.Equal(2, Get(dc.Bc() + "09"));
		Assert.Equal(0, Get(dc.Bc() + "08") + Get(dc.Bc() + "01"));
		// Tapping the current kind leaves the tabs flat; a trade needs a gem.
		Tap(l.fi[0].gameObject);
		Assert.Equal(l.fi[1].position.x, l.fi[0].position.x);
		theDraw.DrawPoint(dc.ay(), 0);
		l.ew[2].state = null;
		GameObject trade = Button(dc.BX());
		trade.AddComponent<AudioSource>();
		Tap(trade);
		Assert.Equal(dc.BY(), l.ew[2].state);
		Assert.Equal(4, Get(dc.BE()));
	}

	[Fact]
	public void StagesKeepTheirTiersApartAndAGemCostIsPaidOnce()
	{
		Scenes.Boot();
		theDraw.DrawPoint(dc.al() + "0", 1);
		// The seeds are tool 0 equipped in slot 0, 2 in ay and 7 in BE.
		theDraw.DrawPoint(dc.ay(), 2);
		theDraw.DrawPoint(dc.BE(), 7);
		// Clears 1, 3 and 4 show halos 0, 2 and 3, and 0 shows none; the second visit reads the cache.
		string[] names = { "021", "101", "621", "102" };
		string[] tiers = { DwarvenString.HALO_EFFECT0, DwarvenString.HALO_EFFECT2, DwarvenString.HALO_EFFECT3 };
		for (int i = 0; i < 4; i++)
		{
			theDraw.DrawPoint(DwarvenString.STAGE_CLEAR + names[i], 1);
			theDraw.DrawPoint(DwarvenString.StageCount + names[i], new[] { 1, 3, 4, 0 }[i]);
		}
		StageInfo[] stages = new StageInfo[4];
		LevelsChange l = null;
		for (int visit = 0; visit < 2; visit++)
		{
			// The stages are rebuilt on each visit, but the controller only on the first. The taps
			// below hit the second visit's buttons.
			for (int i = 0; i < 4; i++) stages[i] = Stage(names[i], 2, 3);
			for (int i = 0; i < 3; i++) Assert.Equal(tiers[i] + "(Clone)", stages[i].lock_effect.name);
			Assert.Null(stages[3].lock_effect);
			if (l == null) l = Build();
			Host.Step();
		}
		Tap(stages[1].gameObject);
		Assert.Same(l.fg, l.g[4].sprite);
		// Stage kind 2 costs 3 from ay: the tap with 2 is refused with ew[2], the tap with 3
		// leaves 0, and BE stays at 7.
		Tap(dc.bb());
		Assert.Equal(dc.BY(), l.ew[2].state);
		theDraw.DrawPoint(dc.ay(), 3);
		Tap(dc.bb());
		Assert.Equal(0, Get(dc.ay()));
		Assert.Equal(7, Get(dc.BE()));
		Tap(dc.bB());
		Assert.False(l.gp);
		Assert.Equal(Vector3.zero, l.b.localScale);
		// Once paid, the stage shows no price sprite and no price panel, so its cost is not asked
		// again.
		Tap(stages[1].gameObject);
		Assert.Null(l.g[4].sprite);
		Assert.Equal(Vector3.zero, l.fp.localScale);
		Tap(dc.bE());
		Assert.Equal(DwarvenString.DATA + "101", PlayerPrefs.GetString(DwarvenString.STAGE_NAME));
	}

	[Fact]
	public void PointsNeedMoreThanAHundredAndShowAtMostFiveDigits()
	{
		Scenes.Boot();
		LevelsChange l = Build();
		Host.Step();
		// The first exchange with no points and the second at exactly 100 are both refused. ew[0]
		// plays twice, and nothing is spent or added.
		Tap(dc.BT() + dc.BU());
		l.gameObject.SendMessage("updatePoints", "100");
		Tap(dc.BT() + dc.BU());
		Assert.Equal(2, l.ew[0].audio.plays);
		Assert.Equal(0, Get(dc.ay()));
		Assert.DoesNotContain("spendPointsAction", Host.Log);
		l.gameObject.SendMessage("updatePoints", "123456");
		Host.Step();
		// Points above five digits are shown as 99999.
		Assert.Equal("99999", Num(l.fs, l.H, 0, 5));
	}
}
