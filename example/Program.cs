// The engine's part of a round and no more: builds the scene as the scene loader would, then
// steps frames at 1/60 s until time is up and no bonsai is left.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Program
{
	/// <summary>Adds a component and sets its serialized fields by name, as the scene loader does.</summary>
	static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2) Engine.SetField(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject BonsaiPrefab(GameObject prefabs)
	{
		GameObject bonsai = Child(prefabs, "MultiBonsai");
		bonsai.AddComponent<SpriteRenderer>();
		Add<CircleCollider2D>(bonsai, "radius", 1f);
		ParabolaFall fall = bonsai.AddComponent<ParabolaFall>();
		bonsai.AddComponent<BonsaiDestroyer>();
		foreach (string part in new[] { "Pot", "Tree" })
		{
			GameObject go = Child(bonsai, part);
			go.AddComponent<BonsaiMaterial>();
			go.AddComponent<CircleCollider2D>();
			go.AddComponent<SpriteRenderer>();
			Child(go, "Line").AddComponent<SpriteRenderer>();
		}
		GameObject remainHit = Child(bonsai, "RemainHit");
		remainHit.SetActive(false);
		SpriteRenderer ten = Child(remainHit, "TenHit").AddComponent<SpriteRenderer>();
		SpriteRenderer one = Child(remainHit, "OneHit").AddComponent<SpriteRenderer>();
		Add<MultiFreeCutBonsai>(bonsai, "fall", fall, "RemainHit", remainHit, "TenHit", ten, "OneHit", one);
		return bonsai;
	}

	static void Main()
	{
		GameObject prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		GameObject scene = new GameObject("Scene");
		scene.SetActive(false);

		Add<Camera>(Child(scene, "Main Camera")).transform.position = new Vector3(0, 0, -10);
		Child(scene, "PlayerSaveData").AddComponent<PlayerSaveData>();

		GameObject uiRoot = Child(scene, "UI Root");
		Add<UIRoot>(uiRoot, "activeHeight", 1136);
		uiRoot.AddComponent<UIPanel>();
		IxvaRio.ViewContainer root = uiRoot.AddComponent<IxvaRio.ViewContainer>();
		Add<IxvaRio.ViewManager>(Child(scene, "ViewManager"), "Root", root);

		GameObject menuPrefab = Child(prefabs, "TutorialMenu");
		menuPrefab.AddComponent<UIPanel>();
		Add<Main>(Child(scene, "Main"), "tutorialMenuPrefab", menuPrefab.AddComponent<TutorialMenu>());

		GameObject background = Child(scene, "BackGround");
		List<GameObject> clouds = new List<GameObject>();
		for (int i = 0; i < 6; i++)
		{
			GameObject cloud = Child(background, "Cloud" + i);
			cloud.AddComponent<MeshRenderer>();
			clouds.Add(cloud);
		}
		GameObject meterRoot = Child(background, "MeterRoot");
		TextMesh[] meters = new TextMesh[8];
		for (int i = 0; i < meters.Length; i++) meters[i] = Child(meterRoot, "Meter" + i).AddComponent<TextMesh>();
		CloudManager cloudManager = Add<CloudManager>(background, "CloudList", clouds, "MeterRoot", meterRoot,
			"CloudsRoot", Child(background, "CloudsRoot"), "meters", meters,
			"cloudOffsetCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));

		GameObject speedWhite = Child(prefabs, "SpeedWhite");
		speedWhite.AddComponent<SpriteRenderer>();
		GameObject bonsai = BonsaiPrefab(prefabs);
		BonsaiEmitter.BonsaiPrefabData data = new BonsaiEmitter.BonsaiPrefabData();
		data.bonsaiPrefab = bonsai;
		data.time = 1.5f;
		data.pos = BonsaiEmitter.EmmitPosition.Bottom;
		data.xPos = BonsaiEmitter.EmmitXPosition.Random;
		BonsaiEmitter emitter = Child(scene, "BonsaiEmitter").AddComponent<BonsaiEmitter>();
		emitter.bonsaiPrefabs.Add(data);
		emitter.lastBonsaiPrefabs.Add(data);

		GameObject game = Child(scene, "BonSaiGame");
		BonsaiTimer timer = Add<BonsaiTimer>(game, "speedWhitePrefab", speedWhite);
		Add<BonSaiGame>(game, "timer", timer, "backGround", cloudManager, "emitter", emitter);

		scene.SetActive(true);

		int frames = 0;
		while (!timer.IsTimeup || emitter.transform.childCount > 0)
		{
			Engine.Step(1 / 60f);
			frames++;
			if (frames % 60 == 0)
			{
				List<string> shown = new List<string>();
				foreach (TextMesh meter in meters) if (meter.gameObject.activeSelf) shown.Add(meter.text);
				Console.WriteLine("{0,3}s  time left {1,5:F1}  meters [{2}]  bonsai in the air {3}",
					frames / 60, Math.Max(0, timer.RemainTime), string.Join(", ", shown), emitter.transform.childCount);
			}
			TutorialMenu menu = root.GetComponentInChildren<TutorialMenu>();
			if (menu != null && BonSaiGame.Instance.GamePaused)
			{
				Console.WriteLine("Tutorial menu opened: the game is paused. Press Enter to resume.");
				Console.ReadLine();
				menu.OnResumeGame();
			}
		}
		Console.WriteLine("Time up.");
		PlayerPrefs.Save();
	}
}
