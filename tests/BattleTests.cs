using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>Counts the copies of the prefabs it is put on.</summary>
	class Spawned : MonoBehaviour
	{
		public static List<string> names = new List<string>();
		void Awake() { names.Add(name); }
	}

	static Scenes.Battle Round(string[] sin, int coins = 100)
	{
		Scenes.Boot();
		Spawned.names.Clear();
		Scenes.Battle b = Scenes.BuildBattle(sin, coins);
		Scenes.StartRound(b);
		return b;
	}

	// Frames of 1/31 s: with 1/30 s a sheep can land exactly on a waypoint before its distance count runs out, and stop there.
	static void RunUntil(System.Func<bool> until, float seconds = 40) { Host.Run(seconds, 1 / 31f, until); }

	static theSheep Spawn(Scenes.Battle b, int count)
	{
		RunUntil(() => b.map.SheepIndex >= count);
		Host.Step();
		return b.control.Sheeps.Last();
	}

	static theTools Buy(Scenes.Battle b, int box)
	{
		Scenes.Tap(b.boxes[box].transform.position);
		Scenes.Tap(b.buy.ButtonObjects[0].transform.position);
		Host.Step();
		return b.boxes[box].click_obj.GetComponent<theTools>();
	}

	/// <summary>A sheep of type 1 walking the map's path from its start, as MapData sends one.</summary>
	static theSheep Sheep(Scenes.Battle b, System.Action<theSheep> flags)
	{
		GameObject go = (GameObject)Object.Instantiate(Resources.Load(dc.a() + "0001"), b.map.sheepPath[0], Quaternion.identity);
		go.name = dc.D() + go.GetHashCode();
		theSheep s = go.GetComponent<theSheep>();
		s.lo = b.map.sheepPath;
		flags(s);
		b.control.Sheeps.Add(s);
		Host.Step();
		return s;
	}

	[Fact]
	public void WavesSpawnOnTimeWalkThePathAndEscape()
	{
		// One sheep of type 1, a 10 s gap, then one more.
		Scenes.Battle b = Round(new[] { "00010110", "00010101" });
		Assert.Equal(2, b.map.SIC);
		theSheep first = Spawn(b, 1);
		Assert.InRange(Time.time, 8f, 8.1f);
		Assert.StartsWith(dc.D(), first.name);
		Assert.InRange(first.transform.position.x, 0, 5);
		Assert.Equal(1, b.control.FY);
		theSheep second = Spawn(b, 2);
		Assert.InRange(Time.time, 19f, 19.1f);
		// A gap over 9.2 s makes every later sheep half as fast again.
		Assert.Equal(100, first.lp);
		Assert.Equal(150, second.lp);
		Assert.Equal(2, first.ln);
		Assert.True(first.transform.position.x > 640);
		RunUntil(() => b.control.Skill == 2);
		Assert.Equal(2, b.control.Skill);
		Assert.Empty(b.control.Sheeps);
		Assert.Equal(0, b.control.SheepCount);
	}

	[Fact]
	public void SlowsMultiplyDownToATenthAndImmunityCancelsThem()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		theSheep s = Spawn(b, 1);
		float[] expected = { 0.5f * 0.67f, 0.1f, 1 };
		for (int i = 0; i < 3; i++)
		{
			if (i == 0) s.lr[0] = s.lr[1] = 5;
			if (i == 1) s.lr[2] = s.lr[3] = s.lr[4] = 5;
			if (i == 2) s.lt = s.lu = s.lv = s.lw = s.lx = true;
			float walked = s.E;
			Host.Step(0.1f);
			Assert.Equal(expected[i] * 100 * 0.12f, s.E - walked, 3);
		}
	}

	[Fact]
	public void BoxesOpenTheShopWhereToolsAreBoughtUpgradedAndSold()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		theBoxes box = b.boxes[0];
		Scenes.Tap(box.transform.position);
		Assert.Equal(box.transform.position, b.buy.transform.position);
		Assert.Equal(180, b.buy.transform.localScale.x);
		Assert.Equal(160, b.cursor.transform.localScale.x);
		Assert.Equal(30, b.buy.CostDisplays[0].num);

		Scenes.Tap(b.buy.ButtonObjects[0].transform.position);
		theTools tool = box.click_obj.GetComponent<theTools>();
		Assert.Equal("00", tool.name);
		Assert.Equal(box.transform.position, tool.transform.position);
		Assert.Equal(70, b.control.GY);
		Assert.Same(b.buy.BuySound, b.buy.audio.clip);
		Assert.Equal(new Vector3(-800, -240, 0), b.buy.transform.position);

		// A placed tool opens the upgrade panel, the cursor sized by its range.
		Scenes.Tap(box.transform.position);
		Assert.Equal(300, b.cursor.transform.localScale.x);
		Assert.Equal(box.transform.position, b.upgrade.transform.position);
		Assert.Equal(15, b.upgrade.CostDisplays[0].num);
		Assert.Equal(60, b.upgrade.CostDisplays[1].num);
		Scenes.Tap(b.upgrade.ButtonObjects[1].transform.position);
		Host.Step();
		theTools next = box.click_obj.GetComponent<theTools>();
		Assert.True(tool == null);
		Assert.Equal(350, next.Range);
		Assert.Equal("00", next.name);
		Assert.Equal(10, b.control.GY);

		// The last tool of the chain is not upgraded; selling refunds its value.
		Scenes.Tap(box.transform.position);
		Assert.Equal(-1, b.upgrade.CostDisplays[1].num);
		Scenes.Tap(b.upgrade.ButtonObjects[1].transform.position);
		Assert.Same(b.upgrade.DenySound, b.upgrade.audio.clip);
		Assert.Equal(10, b.control.GY);
		Scenes.Tap(box.transform.position);
		Scenes.Tap(b.upgrade.ButtonObjects[0].transform.position);
		Host.Step();
		Assert.Equal(50, b.control.GY);
		Assert.True(box.click_obj == null);
	}

	[Fact]
	public void CostDigitsAndUpgradeMarkerFollowTheCoins()
	{
		Scenes.Battle b = Round(new[] { "00010101" }, 40);
		Buy(b, 0);
		Host.Step();
		canUP marker = GameObject.Find("canUP(Clone)").GetComponent<canUP>();
		SpriteRenderer tens = b.buy.CostDisplays[0].GetComponentsInChildren<SpriteRenderer>()[1];
		Assert.Equal(60, marker.dm);
		Assert.False(marker.GetComponent<SpriteRenderer>().enabled);
		Assert.Same(b.buy.CostDisplays[0].numSpr[3], tens.sprite);

		// Too few coins: the deny sound, and no tool.
		Scenes.Tap(b.boxes[1].transform.position);
		Scenes.Tap(b.buy.ButtonObjects[0].transform.position);
		Assert.Same(b.buy.DenySound, b.buy.audio.clip);
		Assert.True(b.boxes[1].click_obj == null);
		Assert.Equal(10, b.control.GY);

		b.control.GY = 60;
		b.control.DEBUG(true);
		Host.Step();
		Assert.True(marker.GetComponent<SpriteRenderer>().enabled);
		Assert.Same(b.buy.CostDisplays[0].numSpr[13], tens.sprite);
	}

	[Fact]
	public void ToolsShootTheChosenSheepAndKillsPayOut()
	{
		Scenes.Battle b = Round(new[] { "00010201" });
		theSheep first = Spawn(b, 1);
		theSheep second = Spawn(b, 2);
		RunUntil(() => second.transform.position.x > 150);
		theTools tool = Buy(b, 0);
		Host.Step();
		Assert.Same(first, tool.Target);

		Scenes.Tap(second.transform.position);
		Assert.Same(second, b.control.sheep);
		Assert.InRange(b.aim.transform.position.x - second.transform.position.x, -5, 0);
		Assert.Same(second, tool.Target);
		RunUntil(() => second.b < second.ls, 2);
		Assert.Equal("attack", tool.GetComponent<Animator>().state);
		Assert.Equal(second.b / second.ls, second.me.eh);
		Assert.Equal(second.transform.position.x, second.me.transform.position.x);

		int coins = b.control.GY;
		RunUntil(() => second == null, 5);
		Assert.Equal(coins + 5, b.control.GY);
		Assert.Equal(1, b.control.SheepCount);
		Assert.Equal(5, GameObject.Find(dc.J() + "(Clone)").GetComponent<getPoint>().A);
		// With the chosen sheep gone, the tool takes the other one.
		Host.Step();
		Assert.Same(first, tool.Target);
		// A tool that shoots at its target puts the bullet on the sheep, which it hurts in the next frame.
		tool.ShootAtTarget = true;
		Host.Step();
		RunUntil(() => tool.FireCooldown == tool.FireInterval, 1);
		float health = first.b;
		Host.Step();
		Assert.True(first.b < health);
	}

	[Fact]
	public void HitsFollowDamageTypesSlowsShieldsAndBulletKinds()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		theSheep s = Sheep(b, x => { x.ls = 1000; x.C = 0.5f; });
		s.hit(10, 1, 0);
		Assert.Equal(990, s.b);
		s.hit(10, 8, 0);
		Assert.Contains(990 - s.b, new[] { 10f, 20f });
		float health = s.b;
		s.hit(10, 3, 2);
		s.hit(10, 3, 1);
		Assert.Equal(2, s.lr[0]);
		Assert.Single(s.GetComponentsInChildren<SlowEffect>());
		s.hit(10, 5, 0.4f);
		Assert.Equal(0.4f, s.lr[2]);
		Assert.Single(s.GetComponentsInChildren<SlowEffect>());
		Assert.InRange(health - s.b, 20, 45);

		health = s.b;
		s.mk = true;
		s.mp = new GameObject("shield");
		s.hit(500, 1, 0);
		Assert.Equal(health, s.b);

		// A bullet hits through its trigger: a plain one slows and loses its collider, a piercing one flies on.
		foreach (bool piercing in new[] { false, true })
		{
			GameObject bullet = (GameObject)Object.Instantiate(Resources.Load("bullet"), s.transform.position, Quaternion.identity);
			bullet.GetComponent<weaponDamage>().IsPiercing = piercing;
			bullet.GetComponent<weaponDamage>().Damage = 1;
			s.mk = false;
			health = s.b;
			Host.Step();
			Assert.True(s.b < health);
			Assert.Equal(piercing ? 900 : 180, bullet.GetComponent<weaponDamage>().Speed);
			Assert.Equal(piercing, bullet.GetComponent<Collider>() != null);
			Object.Destroy(bullet);
		}

		// Drops land in the sheep's two item rows of the bag.
		s.lz = 2;
		s.ma = 5;
		for (int i = 0; i < 2000; i++) s.drop();
		Assert.True(b.control.bag.Sum() > 0);
		Assert.Equal(b.control.bag.Sum(), b.control.bag.Skip(20).Take(10).Sum() + b.control.bag.Skip(50).Take(10).Sum());
	}

	[Fact]
	public void AToolWithNoRangeEarnsCoins()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		theTools tool = Buy(b, 0);
		tool.Range = 0;
		tool.DEBUG(true);
		int coins = b.control.GY;
		Host.Run(1.5f);
		Assert.Equal(coins + 3, b.control.GY);
		Assert.Equal(1, GameObject.Find(StringPool.GetString18() + "(Clone)").GetComponent<getPoint>().A);
		Assert.True(tool.GetComponent<AudioSource>().plays > 0);
	}

	[Fact]
	public void MagicBoxesAppearEveryEightSecondsAndGiveCoinsOrItems()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		b.map.possibilityOfNormalBox = 1;
		RunUntil(() => Time.time >= 7.9f);
		RaycastHit hit = default(RaycastHit);
		System.Func<bool> found = () => b.boxes.Any(x => Physics.Raycast(x.transform.position - new Vector3(0, 0, 50), new Vector3(0, 0, 1), out hit, 100, 1 << Scenes.BoardLayer));
		Assert.False(found());
		RunUntil(found, 2);
		MagicBox magic = hit.collider.GetComponent<MagicBox>();
		Assert.StartsWith(dc.H(), magic.name);
		int coins = b.control.GY;
		Scenes.Tap(magic.transform.position);
		int got = b.control.GY - coins;
		Assert.True(got >= 20 && got < 50 && b.control.bag.Sum() == 0 || got == 0 && b.control.bag.Sum() == 1);
		Host.Run(2);
		Assert.True(magic == null);
	}

	[Fact]
	public void ControlsPauseSpeedSoundSelectRestartAndExit()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		Scenes.Tap(b.buttons[dc.p()].transform.position);
		Scenes.Tap(b.boxes[0].transform.position);
		Assert.Equal(new Vector3(-800, -240, 0), b.buy.transform.position);
		Assert.False(b.control.isMyTurn);
		Scenes.Tap(b.buttons[dc.p()].transform.position);
		Scenes.Tap(b.boxes[0].transform.position);
		Assert.True(b.control.isMyTurn);

		string[] speeds = { dc.r(), dc.S(), dc.s(), dc.T() };
		float[] scales = { 0, 0.6f, 1.2f, 2.4f };
		for (int i = 0; i < 4; i++)
		{
			Scenes.Tap(b.buttons[speeds[i]].transform.position);
			Host.Step();
			Assert.Equal(scales[i], Time.timeScale, 3);
			Assert.Equal(b.buttons[speeds[i]].transform.position, b.stop.transform.position);
		}

		Scenes.Tap(b.buttons[dc.R()].transform.position);
		Host.Step();
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetFloat(DwarvenString.SOUND));
		Assert.Same(b.control.zanting[1], b.control.sound.sprite);

		// The digits show the coins (100) and the sheep still to come (1).
		Assert.Same(b.control.numers[1], b.control.numer[0].sprite);
		Assert.Same(b.control.numers[0], b.control.numer[2].sprite);
		Assert.False(b.control.numer[3].enabled);
		Assert.Same(b.control.numers[1], b.control.numer[6].sprite);
		Assert.False(b.control.numer[7].enabled);

		theSheep s = Spawn(b, 1);
		Scenes.Tap(s.transform.position);
		Assert.Same(s, b.control.sheep);
		Scenes.Tap(s.transform.position);
		Assert.True(b.control.sheep == null);
		Assert.Equal(new Vector3(-200, -200, 0), b.aim.transform.position);

		Scenes.Tap(b.buttons[dc.Q()].transform.position);
		Assert.Equal("0", Host.LevelAsked);
		Scenes.Tap(b.buttons[dc.q()].transform.position);
		Assert.Equal(DwarvenString.DWARVEN_SCENE, Host.LevelAsked);
		Assert.Equal(DwarvenString.STAGE_START, PlayerPrefs.GetString(DwarvenString.STAGE_NAME));
	}

	[Fact]
	public void EffectsClearOrFreezeATool()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		theTools cleared = Buy(b, 0);
		theTools frozen = Buy(b, 1);
		foreach (theTools tool in new[] { cleared, frozen })
		{
			ChaiFeng effect = Scenes.Make("effect", tool.transform.position).AddComponent<ChaiFeng>();
			effect.A = tool == cleared;
			effect.a = tool == frozen;
			effect.dq = 1 << Scenes.BoxLayer;
		}
		Host.Run(2.6f);
		Assert.True(cleared == null);
		Assert.True(b.boxes[0].click_obj == null);
		Assert.Equal(999, frozen.FireCooldown, 0);
		Assert.NotNull(GameObject.Find("effect"));
		Object.Destroy(frozen.gameObject);
		Host.Run(0.6f);
		Assert.Null(GameObject.Find("effect"));
	}

	[Fact]
	public void SpecialSheepPayShieldSpawnDropAndBlast()
	{
		Scenes.Battle b = Round(new[] { "00010101" });
		foreach (string path in new[] { dc.Y(), dc.aA(), dc.y(), dc.z(), dc.aD(), dc.ad(), dc.aG() })
			((GameObject)Resources.Load(path)).AddComponent<Spawned>();

		theSheep payer = Sheep(b, x => { x.mj = true; x.ls = 1000; x.lp = 0; });
		int coins = b.control.GY;
		payer.hit(50, 8, 0);
		Host.Run(1.7f);
		Assert.Contains(b.control.GY - coins, new[] { 60, 110 });

		theSheep shielded = Sheep(b, x => { x.mk = true; x.lp = 0; });
		Host.Run(17f);
		Assert.NotNull(shielded.mp);
		Assert.Contains(dc.Y() + "(Clone)", Spawned.names);

		Sheep(b, x => x.mm = true);
		Sheep(b, x => x.mn = true);
		Host.Run(7);
		Assert.Equal(9, Spawned.names.Count(n => n == dc.z() + "(Clone)"));
		Assert.Equal(3, Spawned.names.Count(n => n == dc.aA() + "(Clone)"));

		theSheep dropper = Sheep(b, x => { x.ml = true; x.G = true; });
		dropper.hit(1000, 8, 0);
		Host.Step();
		Assert.Equal(12, Spawned.names.Count(n => n == dc.ad() + "(Clone)"));
		Assert.Contains(dc.aG() + "(Clone)", Spawned.names);
	}

	[Fact]
	public void TheRoundEndsAfterTheLastSheepAndHandsOnTheResults()
	{
		Scenes.Battle b = Round(new[] { "00010201" });
		GameObject post = Scenes.Make(dc.D() + "Post", new Vector3(900, 200, 0), Scenes.BoardLayer);
		Scenes.Box(post, 40, 40);
		theSheep obstacle = post.AddComponent<theSheep>();
		obstacle.ls = 10;
		Host.Step();
		Assert.Equal(1, b.map.goodsPoint);
		obstacle.hit(1000, 8, 0);
		Spawn(b, 1).hit(1000, 8, 0);
		b.control.bag[12] = 3;
		RunUntil(() => b.control.Skill == 1);
		float last = Time.time;
		RunUntil(() => PlayerPrefs.GetString(DwarvenString.STAGE_NAME) == dc.u());
		Assert.InRange(Time.time - last, 3, 3.1f);
		Assert.Equal(DwarvenString.DWARVEN_SCENE, Host.LevelAsked);
		Assert.Equal(new object[] { 1, 2, 1, 1, 5, "001", "002", 3 },
			new object[] { score.time, score.MaxTime, score.sheepPs, score.MaxSheep, score.Stage, score.playerKey, score.stageKey, score.iScore[12] });
	}
}
