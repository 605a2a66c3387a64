using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Does the engine's part that a scene file would: the splash's events and the objects and prefabs
/// of a battle scene. The example and the tests build their scenes through it.
/// </summary>
public static class Scenes
{
	/// <summary>Every character that a saved key holds.</summary>
	public const string Charset = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789_";

	// Layers: the battle's UI buttons, the board (sheep, magic boxes, speed and sound) and the boxes.
	public const int UiLayer = 8, BoardLayer = 9, BoxLayer = 10;

	/// <summary>A fresh start of the program: the splash's animation events load the character set and set up the save.</summary>
	public static turnScenes Boot(int seed = 0)
	{
		Host.Reset(seed);
		theData.needLoad = true;
		theDraw.A = false;
		GameObject splash = new GameObject("splash");
		splash.AddComponent<AudioSource>();
		turnScenes scenes = splash.AddComponent<turnScenes>();
		scenes.SaveValue = dc.ba();
		splash.SendMessage("load", Charset);
		splash.SendMessage("turn");
		return scenes;
	}

	public static Sprite[] Sprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = i.ToString() };
		return sprites;
	}

	public static GameObject Make(string name, Vector3 position, int layer = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	/// <summary>A box collider of this size in world units on an object of scale one.</summary>
	public static BoxCollider Box(GameObject go, float width, float height, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, 10);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>A click at the screen point that the battle's select() maps onto this world point, and the frame that reads it.</summary>
	public static void Tap(Vector3 world)
	{
		Host.Click(world.x * Screen.width / 1280f, world.y * Screen.height / 720f);
		Host.Step();
	}

	/// <summary>The same for the scenes that centre their world on the origin (menu, level select, score, ending).</summary>
	public static void TapCentred(Vector3 world, float width = 1280, float height = 720)
	{
		Host.Click((world.x + width / 2) * Screen.width / width, (world.y + height / 2) * Screen.height / height);
		Host.Step();
	}

	/// <summary>The prefabs that the battle's scripts load: a sheep type, two tools and their bullet, slow and blast effects, and the small displays.</summary>
	public static void BattlePrefabs()
	{
		GameObject sheep = Host.Prefab(dc.a() + 1.ToString(dc.U()));
		sheep.layer = BoardLayer;
		sheep.transform.localScale = new Vector3(60, 60, 1);
		BoxCollider body = sheep.AddComponent<BoxCollider>();
		body.size = new Vector3(1, 1, 10);
		sheep.AddComponent<Animator>();
		sheep.AddComponent<AudioSource>();
		theSheep s = sheep.AddComponent<theSheep>();
		s.A = true;
		s.ls = 30;
		s.lp = 100;
		s.ly = 5;

		Tool("hilt00", 10, 10, 300, 0.5f, 30, 1, 15);
		Tool("hilt01", 20, 20, 350, 0.5f, 60, 0, 40);
		GameObject bullet = Host.Prefab("bullet");
		bullet.transform.localScale = new Vector3(20, 20, 1);
		BoxCollider hit = bullet.AddComponent<BoxCollider>();
		hit.size = new Vector3(1, 1, 10);
		hit.isTrigger = true;
		bullet.AddComponent<Animator>();
		bullet.AddComponent<AudioSource>();
		weaponDamage w = bullet.AddComponent<weaponDamage>();
		w.Speed = 900;
		w.Lifetime = 2;

		string[] slows = { dc.aa(), dc.aB(), dc.ab(), dc.aC(), dc.ac() };
		for (int k = 0; k < slows.Length; k++) Host.Prefab(slows[k]).AddComponent<SlowEffect>().magicNum = k;
		GameObject blast = Host.Prefab(dc.aG());
		Box(blast, 200, 200, true);
		blast.AddComponent<Animator>();
		blast.AddComponent<AudioSource>();
		weaponDamage wave = blast.AddComponent<weaponDamage>();
		wave.Damage = 20;
		wave.IsPiercing = true;
		wave.Lifetime = 0.5f;

		Host.Prefab(dc.W()).AddComponent<HPshow>().ei = Sprites(4);
		Host.Prefab(dc.J()).AddComponent<getPoint>().ed = Sprites(10);
		Host.Prefab(StringPool.GetString18()).AddComponent<getPoint>().ed = Sprites(10);
		Host.Prefab(StringPool.GetString74()).AddComponent<number>().numSpr = Sprites(20);
		GameObject marker = Host.Prefab("canUP");
		marker.AddComponent<SpriteRenderer>();
		marker.AddComponent<canUP>();

		GameObject magic = Host.Prefab(dc.o());
		magic.layer = BoardLayer;
		magic.AddComponent<AudioSource>();
		Box(magic, 80, 80).enabled = false;
		MagicBox m = magic.AddComponent<MagicBox>();
		m.boxSprite = Sprites(4);
		m.openSprite = new Sprite();
		foreach (string child in new[] { dc.h(), dc.I(), dc.i() })
			Make(child.Substring(1), Vector3.zero, 0, magic.transform).AddComponent<SpriteRenderer>();
	}

	static void Tool(string path, int min, int max, float range, float interval, int price, int upgrade, int sell)
	{
		GameObject tool = Host.Prefab(path);
		tool.AddComponent<Animator>();
		tool.AddComponent<AudioSource>();
		theTools t = tool.AddComponent<theTools>();
		t.MinDamage = min;
		t.MaxDamage = max;
		t.Range = range;
		t.FireInterval = interval;
		t.Price = price;
		t.UpgradeIndex = upgrade;
		t.SellValue = sell;
		t.BulletPrefab = "bullet";
		t.ShootAtTarget = false;
		t.RotateBulletToTarget = true;
	}

	/// <summary>The objects of a battle scene.</summary>
	public class Battle
	{
		public MainControl control;
		public MapData map;
		public ShopPanel buy, upgrade;
		public List<theBoxes> boxes = new List<theBoxes>();
		public GameObject cursor, aim, stop;
		public AudioSource buttonSound;
		public Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
		public StartUIsound intro;
	}

	/// <summary>
	/// A battle scene on a straight path from (0,360) to (1280,360) with three boxes beside it,
	/// its round given as the map's SIN entries. The player's first equip slot holds tool 0, as the
	/// level select saves it.
	/// </summary>
	public static Battle BuildBattle(string[] sin, int coins = 100)
	{
		BattlePrefabs();
		theDraw.DrawPoint(dc.al() + "0", 1);
		Battle b = new Battle();
		GameObject main = new GameObject(DwarvenString.DWARVEN);
		b.map = main.AddComponent<MapData>();
		b.map.Name = "001";
		b.map.TRI = "002";
		b.map.WAPSReportOrRefresh = string.Empty;
		b.map.ShowLevel = 5;
		b.map.SIN = sin;
		b.map.gy = coins;
		b.map.sheepPath = new[] { new Vector3(0, 360, 0), new Vector3(640, 360, 0), new Vector3(1280, 360, 0) };
		b.map.possibilityOfNormalBox = 0.5f;
		b.map.RoundTime = 2;

		b.cursor = Make(dc.E(), new Vector3(-800, 0, 0));
		b.cursor.AddComponent<Animator>();
		b.aim = Make("aim", new Vector3(-200, -200, 0));
		b.stop = Make("stop", new Vector3(780, 680, 0));
		// The sign of this object's x is the game's play / pause flag: negative plays.
		GameObject sound = Make("buttonSound", new Vector3(-1, 0, 0));
		b.buttonSound = sound.AddComponent<AudioSource>();
		b.buy = Panel("buy", new Vector3(-800, -240, 0), 6, true);
		b.upgrade = Panel(dc.e(), new Vector3(-800, 240, 0), 2, false);

		b.control = main.AddComponent<MainControl>();
		MainControl c = b.control;
		c.sound = Make("soundIcon", Vector3.zero).AddComponent<SpriteRenderer>();
		c.zanting = Sprites(2);
		c.box = b.buy.gameObject;
		c.allboxes = b.upgrade.gameObject;
		c.allSheeps = b.cursor;
		c.Aim = b.aim;
		c.stop = b.stop;
		c.buttonSound = b.buttonSound;
		c.testU = 1 << UiLayer;
		c.layerbox = 1 << BoardLayer;
		c.buttonS = 1 << BoxLayer;
		c.numers = Sprites(10);
		c.skills = Sprites(10);
		c.goods = Sprites(70);
		c.numer = new SpriteRenderer[10];
		for (int i = 0; i < 10; i++) c.numer[i] = Make("digit" + i, Vector3.zero).AddComponent<SpriteRenderer>();
		c.Rskill = Make("Rskill", Vector3.zero).AddComponent<SpriteRenderer>();
		c.Lskill = Make("Lskill", Vector3.zero).AddComponent<SpriteRenderer>();
		c.createPositions = new List<Transform>();

		GameObject parent = Make(dc.w(), Vector3.zero);
		for (int i = 0; i < 3; i++)
		{
			GameObject box = Make("box" + i, new Vector3(400 + 240 * i, 460, 0), BoxLayer, parent.transform);
			box.AddComponent<SpriteRenderer>();
			Box(box, 80, 80);
			theBoxes t = box.AddComponent<theBoxes>();
			t.is_shuffle = true;
			b.boxes.Add(t);
		}
		int x = 100;
		foreach (string name in new[] { dc.p(), dc.Q(), dc.q() })
			Box(b.buttons[name] = Make(name, new Vector3(x += 60, 680, 0), UiLayer), 50, 50);
		foreach (string name in new[] { dc.R(), dc.r(), dc.S(), dc.s(), dc.T(), dc.t() })
			Box(b.buttons[name] = Make(name, new Vector3(x += 60, 680, 0), BoardLayer), 50, 50);

		GameObject intro = Make("intro", Vector3.zero);
		intro.AddComponent<AudioSource>();
		b.intro = intro.AddComponent<StartUIsound>();
		return b;
	}

	static ShopPanel Panel(string name, Vector3 position, int count, bool buyMode)
	{
		GameObject panel = Make(name, position);
		panel.transform.localScale = new Vector3(180, 180, 1);
		panel.AddComponent<AudioSource>();
		ShopPanel shop = panel.AddComponent<ShopPanel>();
		shop.IsBuyMode = buyMode;
		shop.IsUpgradeMode = !buyMode;
		shop.BuySound = new AudioClip();
		shop.DenySound = new AudioClip();
		shop.TurretSprites = Sprites(12);
		shop.CostDisplays = new number[count];
		shop.ButtonObjects = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			GameObject button = Make(name + "Button" + i, position + new Vector3(-60 + 60 * (i % 3), 40 - 80 * (i / 3), 0), UiLayer, panel.transform);
			button.transform.localScale = new Vector3(0.25f, 0.25f, 1);
			button.AddComponent<SpriteRenderer>();
			button.AddComponent<BoxCollider>();
			button.AddComponent<uiButtons>();
			shop.ButtonObjects[i] = button;
		}
		return shop;
	}

	/// <summary>StartUIsound's last animation event: the round starts.</summary>
	public static void StartRound(Battle b)
	{
		Host.Step();
		b.intro.gameObject.SendMessage("Sound", 2);
	}
}
