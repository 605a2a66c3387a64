/*
 * Tests the scenes around the level select: the splash turnScenes, loadingMap, the MenuBottons
 * menu and its creatures, the scoreCount screen, EndingScene, the payment callbacks, the Main SDK
 * panel, the dat tables and several small behaviours. Each test calls Scenes.Boot, builds its
 * objects at fixed positions with Scenes.Make, and advances frames with Host.Step or Host.Run. It
 * taps with Scenes.TapCentred, then checks theDraw and PlayerPrefs values, animator states and
 * Host.Log, the list of SDK calls. ScoreScreen sets the static score fields before adding
 * scoreCount because the screen reads them on its first frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The splash, loading, menu, score and ending scenes, the payment callbacks, the SDK panel, the
/// level tables and the small behaviours, driven through the stand-in as the engine would.
/// </summary>
public class ScenesTests
{
	/// <summary>
	/// The 100 by 60 boxes are far smaller than the spacing the tests use, so one tap never hits
	/// two buttons.
	/// </summary>
	static GameObject Button(string name, float x, float y, Transform parent = null)
	{
		GameObject go = Scenes.Make(name, new Vector3(x, y, 0), 0, parent);
		Scenes.Box(go, 100, 60);
		return go;
	}

	/// <summary>A click on this object for the scenes centred on the origin, and its frame.</summary>
	static void Tap(GameObject go)
	{
		Scenes.TapCentred(go.transform.position);
	}

	static MenuBottons Menu()
	{
		GameObject root = new GameObject("menu");
		MenuBottons m = root.AddComponent<MenuBottons>();
		m.ANIM = root.AddComponent<Animator>();
		m.ButtonSound = root.AddComponent<AudioSource>();
		m.SOUND = Button("sound", -400, 200);
		m.HELP = Button("help", -200, 200);
		m.EXIT = Button("exit", 0, 200);
		m.PLAY = Button("play", 0, 0);
		m.CONFIRM = Button("confirm", 200, -200);
		m.CANCEL = Button("cancel", 400, -200);
		// The sound toggle sprite sits on the SOUND button itself.
		m.ListenToggle = m.SOUND.AddComponent<SpriteRenderer>();
		m.HelpFrame = Scenes.Make("helpFrame", Vector3.zero).AddComponent<SpriteRenderer>();
		m.HelpTable = Scenes.Make("helpTable", Vector3.zero).AddComponent<SpriteRenderer>();
		m.Button_sprite = Scenes.Sprites(2);
		return m;
	}

	static SpriteRenderer[] Digits(int count, Transform parent)
	{
		SpriteRenderer[] digits = new SpriteRenderer[count];
		for (int i = 0; i < count; i++) digits[i] = Scenes.Make("digit", Vector3.zero, 0, parent).AddComponent<SpriteRenderer>();
		return digits;
	}

	/// <summary>The score scene after a round, its keys and counts set as MapData.Score sets them, run for one frame.</summary>
	static scoreCount ScoreScreen(string stage, string next, string other, int killed, int sheep, int broken, int boxes)
	{
		// The field names differ from the parameters: time takes the kill count, MaxTime the sheep
		// total, sheepPs the broken obstacles and MaxSheep the obstacle total. Stage 5 sets the
		// bonus in the tests below.
		score.playerKey = stage;
		score.stageKey = next;
		score.sheepKey = other;
		score.time = killed;
		score.MaxTime = sheep;
		score.sheepPs = broken;
		score.MaxSheep = boxes;
		score.Stage = 5;
		GameObject root = Scenes.Make("score", Vector3.zero);
		root.AddComponent<AudioSource>();
		scoreCount s = root.AddComponent<scoreCount>();
		Transform t = root.transform;
		s.successMark = Scenes.Make("successMark", Vector3.zero, 0, t);
		s.failMark = Scenes.Make("failMark", Vector3.zero, 0, t);
		s.successPanel = Scenes.Make("successPanel", Vector3.zero, 0, t);
		s.failPanel = Scenes.Make("failPanel", Vector3.zero, 0, t);
		Button(DwarvenString.AGAIN, -300, -250, t);
		Button(DwarvenString.SAVE, 0, -250, t);
		s.shp = Button(DwarvenString.NEXT, 300, -250, t).AddComponent<SpriteRenderer>();
		s.basePoint = Digits(4, t);
		s.nowPoint = Digits(4, t);
		s.timePoint = Digits(3, t);
		s.bonusPoint = Digits(5, t);
		s.eightPoint = Digits(3, t);
		s.ordersPoint = Digits(4, t);
		s.digits = Scenes.Sprites(10);
		s.bonusDigits = Scenes.Sprites(10);
		s.MIS = Scenes.Sprites(70);
		s.NONE = new Sprite();
		s.shy = new AudioClip();
		// One step runs Start, so the ratings, rewards and panels are already settled when this
		// returns.
		Host.Step();
		return s;
	}

	static int Saved(string key)
	{
		return theDraw.DelePoint(key, 0);
	}

	[Fact]
	public void SplashSetsUpANewSaveOnlyOnTheFirstLaunchAndHandsItsSceneToLoading()
	{
		// On first launch the splash saves 1 under cW and 0 under BE, saves ba() as the scene for
		// loading and asks for level C().
		turnScenes splash = Scenes.Boot();
		Assert.Equal(Scenes.Charset, theDraw.lk);
		Assert.Equal(1, Saved(dc.cW()));
		Assert.Equal(0, Saved(dc.BE()));
		Assert.Equal(dc.ba(), PlayerPrefs.GetString(dc.B()));
		Assert.Equal(dc.C(), Host.LevelAsked);
		Assert.Contains("init", Host.Log);

		// A later launch finds the saved volume: the save and its volume stay.
		theDraw.DrawPoint(dc.BE(), 50);
		PlayerPrefs.SetFloat(DwarvenString.SOUND, 0);
		PlayerPrefs.SetInt("bug", 1);
		splash.SaveValue = dc.b();
		splash.gameObject.SendMessage("turn");
		Assert.Equal(50, Saved(dc.BE()));
		Assert.Equal(1, Saved(dc.cW()));
		Assert.Equal(0, AudioListener.volume);
		Assert.False(PlayerPrefs.HasKey("bug") || theDraw.A);
		Assert.Equal(dc.b(), PlayerPrefs.GetString(dc.B()));

		AudioSource audio = splash.GetComponent<AudioSource>();
		splash.NextClip = new AudioClip();
		// playSound and NextSound each play once, and NextSound leaves NextClip on the source.
		splash.gameObject.SendMessage("playSound");
		splash.gameObject.SendMessage("NextSound");
		Assert.Equal(2, audio.plays);
		Assert.Same(splash.NextClip, audio.clip);
		Time.timeScale = 3;
		// defultSpeed puts timeScale back to 1 from 3.
		splash.gameObject.SendMessage("defultSpeed");
		splash.gameObject.SendMessage("rLoad");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("0", splash.ResourcePath);
	}

	[Fact]
	public void LoadingLoadsTheSavedSceneThenSceneZeroAfter15RealSeconds()
	{
		Scenes.Boot();
		// Loading resets a paused timeScale to 1 and loads the saved scene on its first step.
		Time.timeScale = 0;
		new GameObject("loading").AddComponent<loadingMap>();
		Host.Step();
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(dc.ba(), Host.LevelAsked);

		// Paused game time does not hold the limit back.
		Time.timeScale = 0;
		// The steps pass 14.9 and then 15.1 seconds with timeScale 0, so the fallback to scene "0"
		// counts unscaled time and fires between those two points.
		Host.Step(14.9f);
		Assert.Equal(dc.ba(), Host.LevelAsked);
		Host.Step(0.2f);
		Assert.Equal("0", Host.LevelAsked);
	}

	[Fact]
	public void MenuTogglesSoundAndHelpOpensTheQuitMenuPlaysAndRunsItsCreatures()
	{
		Scenes.Boot();
		// With SOUND saved as 0, the volume is already 0 when the menu component is added, before
		// any step.
		PlayerPrefs.SetFloat(DwarvenString.SOUND, 0);
		GameObject fencePrefab = Host.Prefab(DwarvenString.MENU_FENCE);
		fencePrefab.AddComponent<SpriteRenderer>();
		fencePrefab.AddComponent<MENUpopo>().color_ramdom = new[] { Color.gray };
		MenuBottons m = Menu();
		Assert.Equal(0, AudioListener.volume);
		Host.Step();
		Assert.Same(m.Button_sprite[1], m.ListenToggle.sprite);
		Assert.Contains("bannerAdShowAction", Host.Log);

		Tap(m.SOUND);
		Host.Step();
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetFloat(DwarvenString.SOUND));
		Assert.Same(m.Button_sprite[0], m.ListenToggle.sprite);

		// Help disables PLAY's collider, so the PLAY tap below neither changes the saved scene nor
		// plays a sound.
		Tap(m.HELP);
		Assert.True(m.HelpFrame.enabled && m.HelpTable.enabled);
		Assert.False(m.PLAY.collider.enabled);
		Tap(m.PLAY);
		Assert.Equal(dc.ba(), PlayerPrefs.GetString(dc.B()));
		Tap(m.HELP);
		Assert.False(m.HelpFrame.enabled || m.HelpTable.enabled || !m.PLAY.collider.enabled);

		Tap(m.EXIT);
		Assert.Equal(DwarvenString.HELP, m.ANIM.state);
		Tap(m.CONFIRM);
		Assert.Equal("quitAdShowAdAction", Host.Log.Last());
		Tap(m.CANCEL);
		Assert.Equal(DwarvenString.HELP_BACK, m.ANIM.state);
		Tap(m.PLAY);
		Assert.Equal(DwarvenString.STAGE_START, PlayerPrefs.GetString(dc.B()));
		Assert.Equal(DwarvenString.DWARVEN_SCENE, Host.LevelAsked);
		Assert.Contains("removeBannerAdAction", Host.Log);
		// Seven sounds: SOUND, HELP, HELP, EXIT, CONFIRM, CANCEL and PLAY. The PLAY tap made while
		// help was open does not count.
		Assert.Equal(7, m.ButtonSound.plays);

		GameObject bonus = Button(DwarvenString.BONUS_SHEEP + "1", 300, 100);
		bonus.transform.localScale = new Vector3(2, 2, 1);
		// The bonus sheep is destroyed and replaced by a MENU_POP clone at its position and scale.
		Tap(bonus);
		GameObject pop = GameObject.Find(DwarvenString.MENU_POP + "(Clone)");
		Assert.True(bonus == null);
		Assert.Equal(new Vector3(300, 100, 0), pop.transform.position);
		Assert.Equal(new Vector3(2, 2, 1), pop.transform.localScale);

		// The first fence rose from y -600 on the first frame; it rises out of sight and goes.
		GameObject fence = GameObject.Find(DwarvenString.MENU_FENCE + "(Clone)");
		Assert.InRange(fence.transform.position.y, -600 + 1.2f * 10, -600 + 2f * 10);
		Assert.Equal(Color.gray, fence.GetComponent<SpriteRenderer>().color);
		// Twenty seconds at 60 frames a second, stopping early once the fence is gone.
		Host.Run(20, 1 / 60f, () => fence == null);
		Assert.True(fence == null);

		GameObject right = Scenes.Make("walker", new Vector3(795, 50, 0)), left = Scenes.Make("walker", new Vector3(-795, 50, 0));
		AudioSource baa = right.AddComponent<AudioSource>();
		baa.enabled = false;
		left.AddComponent<AudioSource>();
		right.AddComponent<MENUsheep>().velocity = new Vector3(10, 0, 0);
		left.AddComponent<MENUsheep>().velocity = new Vector3(-10, 0, 0);
		// Walkers leaving past ±795 reappear at the opposite edge, ±800. The right walker's
		// disabled AudioSource is enabled and played once.
		Host.Step();
		Assert.Equal(new Vector3(-800, 50, 0), right.transform.position);
		Assert.Equal(new Vector3(800, 50, 0), left.transform.position);
		Assert.True(baa.enabled && baa.plays == 1);

		AudioSource voice = Scenes.Make("voice", Vector3.zero).AddComponent<AudioSource>();
		voice.pitch = 2;
		// Adding MutiplaySound moves the pitch within 10 percent of 2 at once, with no step
		// needed.
		voice.gameObject.AddComponent<MutiplaySound>();
		Assert.InRange(voice.pitch, 1.8f, 2.2f);
		Assert.NotEqual(2, voice.pitch);

		m.gameObject.SendMessage("updatePoints", "25");
		Assert.Equal(25, Saved(DwarvenString.DWARVEN_POINT));
	}

	[Fact]
	public void MenuMainButtonsWaitWhileHelpOrTheQuitMenuIsOpen()
	{
		Scenes.Boot();
		MenuBottons m = Menu();
		Host.Step();
		// While help is open, SOUND and EXIT are ignored: the volume keeps its default of 1 and
		// the animator gets no state.
		Tap(m.HELP);
		Tap(m.SOUND);
		Tap(m.EXIT);
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(m.ANIM.state);
		Tap(m.HELP);

		// While the quit menu is open, SOUND, HELP and PLAY are ignored. Only HELP and EXIT played
		// twice, giving 4 sounds.
		Tap(m.EXIT);
		Tap(m.SOUND);
		Tap(m.HELP);
		Tap(m.PLAY);
		Assert.Equal(1, AudioListener.volume);
		Assert.False(m.HelpFrame.enabled);
		Assert.Equal(dc.ba(), PlayerPrefs.GetString(dc.B()));
		Tap(m.EXIT);
		Assert.Equal(DwarvenString.HELP_BACK, m.ANIM.state);
		Assert.Equal(4, m.ButtonSound.plays);
	}

	[Fact]
	public void ScoreScreenClearsAStageAndItsButtonsHandOnSceneAndWorld()
	{
		Scenes.Boot();
		theDraw.DrawPoint(dc.BE(), 10);
		score.iScore = new int[70];
		// Each non-zero iScore entry is banked under Bc plus its two-digit index: iScore[12] = 3
		// goes to Bc + "12" and iScore[3] = 2 to Bc + "03". ordersPoint lists them in index order
		// as MIS[3] and then MIS[12].
		score.iScore[12] = 3;
		score.iScore[3] = 2;
		// All 10 sheep killed and 3 of 4 obstacles broken: 75 + 10.5.
		scoreCount s = ScoreScreen("021", "101", string.Empty, 10, 10, 3, 4);
		// The rating keeps the whole part of 85.5, 85, and shows it as the digits 8 and 5. BE
		// gains 6, going from 10 to 16.
		Assert.Equal(85, Saved(DwarvenString.TIME_POINT + "021"));
		Assert.Equal(new[] { s.digits[8], s.digits[5] }, new[] { s.timePoint[1].sprite, s.timePoint[2].sprite });
		Assert.Equal(1, Saved(dc.N() + "021"));
		Assert.Equal(16, Saved(dc.BE()));
		Assert.Equal(3, Saved(dc.Bc() + (2 + 10 * 1).ToString("00")));
		Assert.Equal(2, Saved(dc.Bc() + "03"));
		Assert.Same(s.bonusDigits[5], s.eightPoint[2].sprite);
		Assert.Equal(new[] { s.MIS[3], s.MIS[12] }, new[] { s.ordersPoint[0].sprite, s.ordersPoint[1].sprite });
		// Clearing opens the next stage key. theData.output overwrites its ref arguments, so each
		// call gives the values of its own stage.
		Assert.Equal(1, Saved(DwarvenString.STAGE_CLEAR + "101"));
		int stageScore = 0, time = 0, count = 0;
		theData.output(DwarvenString.DATA + "101", ref stageScore, ref time, ref count);
		Assert.Equal(1, stageScore);
		theData.output(DwarvenString.DATA + "021", ref stageScore, ref time, ref count);
		Assert.Equal(new[] { 85, 1 }, new[] { time, count });
		Assert.True(s.failPanel == null && s.failMark == null && s.successMark != null);
		Assert.Equal(1, s.GetComponent<AudioSource>().plays);

		GameObject flowers = Scenes.Make("flowers", Vector3.zero);
		scoreFlowerOpenn f = flowers.AddComponent<scoreFlowerOpenn>();
		f.ANIMATOR = new Animator[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject flower = Scenes.Make("flower", Vector3.zero, 0, flowers.transform);
			flower.AddComponent<AudioSource>();
			f.ANIMATOR[i] = flower.AddComponent<Animator>();
		}
		// open(1) only starts the flower at index 1.
		flowers.SendMessage("open", 1);
		Assert.Null(f.ANIMATOR[0].state);
		Assert.Equal(DwarvenString.FLOWER_OPEN, f.ANIMATOR[1].state);
		Assert.Equal(1, f.ANIMATOR[1].GetComponent<AudioSource>().plays);

		// SAVE stores DATA plus the played stage and asks for level C(). AGAIN stores b(). NEXT
		// also stores b() when the saved name is empty and sets aT to 1.
		Tap(GameObject.Find(DwarvenString.SAVE));
		Assert.Equal(DwarvenString.DATA + "021", PlayerPrefs.GetString(dc.B()));
		Assert.Equal(dc.C(), Host.LevelAsked);
		Tap(GameObject.Find(DwarvenString.AGAIN));
		Assert.Equal(dc.b(), PlayerPrefs.GetString(dc.B()));
		PlayerPrefs.SetString(dc.B(), string.Empty);
		Tap(GameObject.Find(DwarvenString.NEXT));
		Assert.Equal(dc.b(), PlayerPrefs.GetString(dc.B()));
		Assert.Equal(1, PlayerPrefs.GetInt(dc.aT()));
	}

	[Fact]
	public void ScoreScreenClearsFromRating80OnlyKeepsTheBestAndCapsAt100()
	{
		Scenes.Boot();
		score.iScore = new int[70];
		// 10 of 10 and 3 of 5: 75 + 5.4, just a clear; a third stage key unlocks a third stage.
		scoreCount s = ScoreScreen("001", "002", "101", 10, 10, 3, 5);
		// 80 is the lowest clear: 80.4 counts, 79.7 does not. Clearing adds Stage 5 to BE and
		// opens both the next and the other stage key.
		Assert.Equal(80, Saved(DwarvenString.TIME_POINT + "001"));
		Assert.Equal(new[] { 1, 1 }, new[] { Saved(DwarvenString.STAGE_CLEAR + "002"), Saved(DwarvenString.STAGE_CLEAR + "101") });
		Assert.Equal(5, Saved(dc.BE()));
		// Each screen is destroyed and stepped away before the next one, so GameObject.Find and
		// the buttons match only the current screen.
		Object.Destroy(s.gameObject);
		Host.Step();

		// 10 of 10 and 4 of 7: 75 + 4.7, a fail: the best rating stays, nothing is banked and next is shut.
		score.iScore[5] = 4;
		s = ScoreScreen("001", "002", string.Empty, 10, 10, 4, 7);
		Assert.Equal(80, Saved(DwarvenString.TIME_POINT + "001"));
		Assert.Equal(1, Saved(dc.N() + "001"));
		// A fail leaves BE and iScore[5] unbanked, keeps the best rating 80 and the clear count 1,
		// greys next and ignores taps on it.
		Assert.Equal(new[] { 5, 0 }, new[] { Saved(dc.BE()), Saved(dc.Bc() + "05") });
		Assert.True(s.successMark == null && s.failPanel != null);
		Assert.Equal(Vector3.zero, s.successPanel.transform.localScale);
		Assert.Same(s.shy, s.GetComponent<AudioSource>().clip);
		Assert.Same(s.NONE, s.bonusPoint[4].sprite);
		Assert.Equal(new Vector3(3, 3, 3), s.bonusPoint[4].transform.localScale);
		Assert.False(s.bonusPoint[0].enabled);
		Assert.Equal(Color.gray, s.shp.color);
		Tap(s.shp.gameObject);
		Assert.False(PlayerPrefs.HasKey(dc.aT()));
		Object.Destroy(s.gameObject);
		Host.Step();

		// Empty maximums count as one: two broken of none rate 200, capped at 100, twice the stage as bonus.
		s = ScoreScreen("001", "002", string.Empty, 0, 0, 2, 0);
		// Both counts of 0 are read as 1: a 2 of 1 rating is capped at 100, and BE gains 5 + 10 to
		// reach 15. The last screen rates 10 of 10 kills at 75, and 0 broken adds nothing.
		Assert.Equal(100, Saved(DwarvenString.TIME_POINT + "001"));
		Assert.Equal(15, Saved(dc.BE()));
		Assert.Equal(2, Saved(dc.N() + "001"));
		Object.Destroy(s.gameObject);
		Host.Step();
		ScoreScreen("003", "004", string.Empty, 10, 10, 0, 0);
		Assert.Equal(75, Saved(DwarvenString.TIME_POINT + "003"));
	}

	[Fact]
	public void EndingParadesCreaturesScrollsCreditsAndATapFadesToTheLevelSelect()
	{
		Scenes.Boot();
		EndingScene e = new GameObject("ending").AddComponent<EndingScene>();
		e.du = new[] { "0001", "0002" };
		Scenes.Box(Host.Prefab(dc.a() + "0001"), 60, 60);
		e.dv = Scenes.Make("titles", Vector3.zero).transform;
		Scenes.Box(e.dv.gameObject, 400, 100);
		e.dw = Scenes.Make("fade", Vector3.zero).AddComponent<SpriteRenderer>();
		e.dw.color = new Color(0, 0, 0, 0);
		GameObject creature = Scenes.Make(dc.c(), new Vector3(300, -200, 0));
		Scenes.Box(creature, 80, 80);
		AudioSource cry = creature.AddComponent<AudioSource>();

		GameObject first = null, second = null;
		// The first creature appears about one second in, with timeScale at 1.2, and the second
		// about two seconds after it.
		Host.Run(2, 1 / 60f, () => (first = GameObject.Find(dc.a() + "0001(Clone)")) != null);
		float firstAt = Time.time;
		Assert.Equal(1.2f, Time.timeScale);
		Assert.InRange(firstAt, 1, 1.03f);
		Assert.Equal(new Vector3(-800, 40, 0), first.transform.position);
		Assert.Null(first.GetComponent<BoxCollider>());
		Host.Run(3, 1 / 60f, () => (second = GameObject.Find(dc.a() + "0002(Clone)")) != null);
		Assert.InRange(Time.time - firstAt, 1.98f, 2.03f);

		// At 20 frames a second, the first creature leaves around 21 seconds. By then the credits
		// have risen about 12 units per second.
		Host.Run(30, 1 / 20f, () => first == null);
		Assert.True(first == null && second != null);
		Assert.InRange(Time.time, 21, 21.2f);
		Assert.InRange(e.dv.position.y, 12 * Time.time - 1, 12 * Time.time);

		// A tap on anything but a creature does nothing.
		Scenes.TapCentred(e.dv.position, 1066, 600);
		Host.Run(6);
		Assert.Equal(dc.ba(), PlayerPrefs.GetString(dc.B()));
		// A creature tap plays its cry and disables its collider. The saved scene changes to b()
		// and C() is asked between 4 and 4.3 seconds later.
		Scenes.TapCentred(creature.transform.position, 1066, 600);
		Assert.Equal(1, cry.plays);
		Assert.False(creature.GetComponent<BoxCollider>().enabled);
		Host.Run(4);
		Assert.Equal(dc.ba(), PlayerPrefs.GetString(dc.B()));
		Host.Run(0.3f);
		Assert.Equal(dc.b(), PlayerPrefs.GetString(dc.B()));
		Assert.Equal(dc.C(), Host.LevelAsked);
	}

	static Scenes.Battle PayingBattle(Animator back)
	{
		// The payment callbacks act on whatever battle these static fields hold, so they are set
		// before any callback fires.
		Scenes.Battle b = Scenes.BuildBattle(new[] { "00010201" });
		payment.requestControl = b.control;
		payment.requestMaps = b.map;
		payment.requestBackAnim = back;
		return b;
	}

	[Fact]
	public void PaymentDoneStopsTheBattleAndPlaysThePayAnimation()
	{
		Scenes.Boot();
		Animator back = Scenes.Make("payPanel", Vector3.zero).AddComponent<Animator>();
		Scenes.Battle b = PayingBattle(back);
		Scenes.StartRound(b);
		Host.Run(10, 1 / 30f, () => b.control.Sheeps.Count > 0);
		theSheep sheep = b.control.Sheeps[0];

		// Within three seconds of payOK the battle stops in place: no sheep moves, none spawns,
		// the buy, upgrade and cursor objects are destroyed and VIP is saved.
		payment.payOK("7", 20);
		Host.Step();
		Vector3 at = sheep.transform.position;
		int spawned = b.map.SheepIndex;
		Host.Run(3);
		Assert.False(b.control.enabled || b.map.enabled || sheep.enabled);
		Assert.Empty(b.control.Sheeps);
		Assert.Equal(at, sheep.transform.position);
		Assert.Equal(spawned, b.map.SheepIndex);
		Assert.True(b.buy == null && b.upgrade == null && b.cursor == null);
		Assert.Equal(DwarvenString.PAY_OK, back.state);
		Assert.Equal("7", PlayerPrefs.GetString(DwarvenString.VIP));
	}

	[Fact]
	public void PaymentFailedOrAnUnmatchedCheckStopsTheBattleAndSavesNothing()
	{
		Scenes.Boot();
		Animator back = Scenes.Make("payPanel", Vector3.zero).AddComponent<Animator>();
		Scenes.Battle b = PayingBattle(back);
		Host.Step();
		// payFaild stops the battle like payOK but saves no VIP key.
		payment.payFaild("7", 20);
		Host.Step();
		Assert.False(b.control.enabled || b.map.enabled);
		Assert.True(b.buy == null && b.upgrade == null && b.cursor == null);
		Assert.Equal(DwarvenString.PAY_FAILD, back.state);
		Assert.False(PlayerPrefs.HasKey(DwarvenString.VIP));

		// 3 leaves the same remainder by 15 and 31: only seconds plus minutes equal to 503 would save.
		payment.payInfoSend("500", 3);
		Assert.False(PlayerPrefs.HasKey(DwarvenString.VIP) || PlayerPrefs.HasKey("500"));
	}

	[Fact]
	public void SdkPanelButtonsCallTheirActionsAndLabelsShowThePoints()
	{
		Scenes.Boot();
		Main panel = new GameObject("sdk").AddComponent<Main>();
		Host.Step();
		Assert.Contains("miniAdShowAction", Host.Log);
		// Three columns of six rows from the top left; the empty places call nothing.
		string[] actions =
		{
			"offersShowAction", "AppOffersShowAction", "AppWallShowAction", "awardPointsAction", "showMoreAction", "browserrShowAction",
			"popAdShowAction", "gameOffersShowAction", "adDetailShowAction", "spendPointsAction", "showMoreDetailAction", "feedbackShowAction",
			"", "", "", "BuyGoods", "", ""
		};
		for (int i = 0; i < actions.Length; i++)
		{
			int before = Host.Log.Count;
			// Column i / 6 sits 140 apart from x 89, and row i % 6 goes 50 down from 102 below the
			// top at 720. For example i = 15 clicks (369, 468), the BuyGoods button.
			Host.Click(89 + 140 * (i / 6), 720 - (102 + 50 * (i % 6)));
			Host.Step();
			// Concatenating only the new log entries makes the empty places expect no call, and
			// two calls from one click would fail the check.
			Assert.Equal(actions[i], string.Concat(Host.Log.Skip(before)));
		}

		panel.gameObject.SendMessage("updatePoints", "120");
		panel.gameObject.SendMessage("isBuySuccess", "3");
		Host.Step();
		Assert.Contains(dc.Cu() + "120", Host.Labels);
		Assert.Equal("3", panel.isBuy);
		// Escape and Home each log quitAdShowAdAction once.
		Host.Press(KeyCode.Escape);
		Host.Step();
		Host.Press(KeyCode.Home);
		Host.Step();
		Assert.Equal(2, Host.Log.Count(l => l == "quitAdShowAdAction"));
	}

	[Fact]
	public void LevelTablesFillFromStorageWithTheFirstCellOpen()
	{
		Scenes.Boot();
		// Storage keys are a table prefix, the row digit and the two-digit column: CN + "6" + "20"
		// fills A[6, 20].
		theDraw.DrawPoint(dc.CN() + "6" + "20", 4);
		theDraw.DrawPoint(dc.bh() + "2" + "13", 5);
		theDraw.DrawPoint(dc.bi() + "5" + "00", 6);
		theDraw.DrawPoint(dc.CN() + "0" + "00", 3);
		dat.A[1, 1] = 9;
		dat.e();
		Assert.Equal(new[] { 4, 5, 6 }, new[] { dat.A[6, 20], dat.a[2, 13], dat.B[5, 0] });
		// e() clears A[1, 1], which was set to 9, because nothing stored it. A[0, 0] reads 1 even
		// though 3 was stored for it.
		Assert.Equal(new[] { 1, 0, 0 }, new[] { dat.A[0, 0], dat.A[1, 1], dat.a[6, 20] });
	}

	[Fact]
	public void SmallBehavioursDoWhatTheEngineAndTheirEventsAsk()
	{
		Scenes.Boot();
		GameObject coin = Scenes.Make("coin", new Vector3(10, -399, 0));
		coin.AddComponent<coinMove>().A = 30;
		// The first step puts the coin at y 400 and z 500, and it then falls 10 units in 0.1
		// seconds.
		Host.Step();
		Assert.Equal(new Vector3(10, 400, 500), coin.transform.position);
		Host.Step(0.1f);
		Assert.Equal(new Vector3(10, 390, 500), coin.transform.position);

		GameObject item = Scenes.Make("item", new Vector3(40, 580, 0));
		item.AddComponent<itemMove>();
		Host.Step();
		Assert.Equal(580, item.transform.position.y);
		// The item holds still until canMove. Two steps then raise it by 2.1, and it is destroyed
		// within a second.
		item.SendMessage("canMove");
		Host.Step();
		Host.Step();
		Assert.Equal(582.1f, item.transform.position.y, 3);
		Host.Run(1, 1 / 60f, () => item == null);
		Assert.True(item == null);

		GameObject shine = Scenes.Make("shine", Vector3.zero);
		Animator glow = shine.AddComponent<Animator>();
		shine.AddComponent<theShine>();
		Host.Step();
		int shone = 0;
		for (int i = 0; i < 200; i++)
		{
			// The state is cleared before each call, so shone counts the calls that set dc.A().
			// Between 50 and 110 of 200 must do so.
			glow.state = null;
			shine.SendMessage("shineMe");
			if (glow.state == dc.A()) shone++;
		}
		Assert.InRange(shone, 50, 110);

		GameObject body = Scenes.Make("body", Vector3.zero);
		SpriteRenderer skin = body.AddComponent<SpriteRenderer>();
		Animator own = body.AddComponent<Animator>();
		GameObject part = Scenes.Make("part", Vector3.zero, 0, body.transform);
		SpriteRenderer partSkin = part.AddComponent<SpriteRenderer>();
		Animator partMove = part.AddComponent<Animator>();
		hidewhenNotShow hide = body.AddComponent<hidewhenNotShow>();
		Host.Step();
		body.SendMessage("hide");
		Assert.True(skin.enabled && partMove.enabled);
		// hide only acts when A is true. It then disables the body's and children's renderers and
		// the children's animators, but not the body's own animator, and show enables them again.
		hide.A = true;
		body.SendMessage("hide");
		Assert.False(skin.enabled || partSkin.enabled || partMove.enabled);
		Assert.True(own.enabled);
		body.SendMessage("show");
		Assert.True(skin.enabled && partSkin.enabled && partMove.enabled);

		getPoint points = Scenes.Make("points", new Vector3(100, 100, 0)).AddComponent<getPoint>();
		points.A = 42;
		points.ed = Scenes.Sprites(10);
		Host.Step();
		SpriteRenderer[] d = points.GetComponentsInChildren<SpriteRenderer>();
		// 42 uses three child digits with the leading one hidden. The shown digits sit 7.2 either
		// side of the centre, and alpha has lost 0.8/60 after one frame.
		Assert.False(d[0].enabled);
		Assert.Equal(new[] { points.ed[4], points.ed[2] }, new[] { d[1].sprite, d[2].sprite });
		Assert.Equal(-7.2f, d[1].transform.localPosition.x, 3);
		Assert.Equal(7.2f, d[2].transform.localPosition.x, 3);
		Assert.Equal(1 - 0.8f / 60, d[2].color.a, 4);
		points.gameObject.SendMessage("DestroyMe");
		Host.Step();
		Assert.True(points == null);

		GameObject target = Scenes.Make("target", new Vector3(100, 200, 0));
		HPshow hp = Scenes.Make("hp", Vector3.zero).AddComponent<HPshow>();
		hp.A = target;
		hp.ei = Scenes.Sprites(4);
		hp.ej = 2;
		Host.Step();
		SpriteRenderer[] bar = hp.GetComponentsInChildren<SpriteRenderer>();
		// The bar sits 20 above its target but no higher than y 600. It scales its second part by
		// eh and sets red to 1 - eh, 0.75 here. It is destroyed two steps after its target.
		Assert.Equal(new Vector3(100, 220, 0), hp.transform.position);
		Assert.Same(hp.ei[2], bar[0].sprite);
		hp.eh = 0.25f;
		target.transform.position = new Vector3(100, 590, 0);
		Host.Step();
		Assert.Equal(new Vector3(100, 600, 0), hp.transform.position);
		Assert.Equal(new Vector3(0.25f, 1, 1), bar[1].transform.localScale);
		Assert.Equal(0.75f, bar[1].color.r);
		Object.Destroy(target);
		Host.Step();
		Host.Step();
		Assert.True(hp == null && bar[0] == null && bar[1] == null);

		GameObject once = Scenes.Make("once", Vector3.zero);
		once.AddComponent<playOnce>();
		once.SendMessage("destroyMe");
		GameObject page = Scenes.Make("page", new Vector3(1, 2, 3));
		page.AddComponent<BookPage>();
		page.SendMessage("loc");
		// Each loc call flips the sign of z.
		Assert.Equal(new Vector3(1, 2, -3), page.transform.position);
		page.SendMessage("loc");
		Assert.Equal(new Vector3(1, 2, 3), page.transform.position);

		GameObject shot = Scenes.Make("shot", new Vector3(100, 100, 0));
		AudioSource bang = shot.AddComponent<AudioSource>();
		shot.AddComponent<weaponDamage>().Lifetime = 5;
		shot.SendMessage("playAudio");
		bang.enabled = false;
		shot.SendMessage("playAudio");
		// playAudio does not play while the source is disabled, so there is one play for two
		// calls.
		Assert.Equal(1, bang.plays);
		shot.SendMessage("RandomRotate");
		Assert.NotEqual(Quaternion.identity, shot.transform.rotation);
		Host.Step();
		// playOnce's destroyMe removes its object after a step. The playOnce message then removes
		// the shot.
		Assert.True(once == null && shot != null);
		shot.SendMessage("playOnce");
		Host.Step();
		Assert.True(shot == null);
	}
}
