// The engine's part of a round and no more: loads the scene, then steps frames at 1/60 s until
// time is up and no bonsai is left, printing a line a second.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	static void Main()
	{
		RoundScene round = new RoundScene();
		round.Scene.SetActive(true);

		int frames = 0;
		while (!round.Timer.IsTimeup || round.Emitter.transform.childCount > 0)
		{
			Engine.Step(1 / 60f);
			frames++;
			if (frames % 60 == 0)
			{
				List<string> shown = new List<string>();
				foreach (TextMesh meter in round.Meters) if (meter.gameObject.activeSelf) shown.Add(meter.text);
				Console.WriteLine("{0,3}s  time left {1,5:F1}  meters [{2}]  bonsai in the air {3}", frames / 60,
					Math.Max(0, round.Timer.RemainTime), string.Join(", ", shown), round.Emitter.transform.childCount);
			}
			TutorialMenu menu = round.ViewRoot.GetComponentInChildren<TutorialMenu>();
			if (menu != null && round.Game.GamePaused)
			{
				// The menu's resume button, pressed with Enter.
				Console.WriteLine("Tutorial menu opened: the game is paused. Press Enter to resume.");
				Console.ReadLine();
				menu.OnResumeGame();
			}
		}
		Console.WriteLine("Time up.");
		// The engine saves PlayerPrefs on quitting.
		PlayerPrefs.Save();
	}
}
