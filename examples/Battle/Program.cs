using System;
using UnityEngine;

/// <summary>
/// Plays one battle round on the engine stand-in: the splash sets up a new save, the round starts,
/// a tool is bought on the first box, and the frames run until the score scene is asked for.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Scenes.Boot();
		Scenes.Battle b = Scenes.BuildBattle(new[] { "00010401", "00010201" });
		Scenes.StartRound(b);

		Scenes.Tap(b.boxes[0].transform.position);
		Scenes.Tap(b.buy.ButtonObjects[0].transform.position);
		Console.WriteLine("bought " + (b.boxes[0].click_obj == null ? "nothing" : "tool " + b.boxes[0].click_obj.name) + ", coins left " + b.control.GY);

		Host.Run(120, 1 / 31f, () => PlayerPrefs.GetString(dc.B()) == dc.u());
		Console.WriteLine("sheep spawned " + b.map.SheepIndex + " of " + b.map.SIC + ", killed " + b.control.SheepCount + ", escaped " + b.control.Skill);
		Console.WriteLine("coins " + b.control.GY + ", scene asked for: " + Host.LevelAsked + " then " + PlayerPrefs.GetString(dc.B()));
		Console.WriteLine("score: killed " + score.time + " of " + score.MaxTime + ", broken " + score.sheepPs + " of " + score.MaxSheep + ", stage " + score.Stage + ", map " + score.playerKey + ", next " + score.stageKey);
	}
}
