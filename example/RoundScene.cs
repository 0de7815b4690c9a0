// The round's scene as the engine's scene loader would build it from the scene file: every object
// wired through its serialized fields, prefabs kept under an inactive parent.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Program reads the round through these fields: Timer and the emitter's child count end its loop,
/// Meters gives the printed readings, ViewRoot holds the tutorial menu, and Game's GamePaused stops
/// the loop for input.
/// </summary>
public class RoundScene
{
	/// <summary>
	/// Prefabs is a second root that stays inactive, so Engine.Step gives the templates under it no
	/// Start or Update; only copies of them, which Engine.Clone makes active, take part in the
	/// frame.
	/// </summary>
	public GameObject Scene, Prefabs, BonsaiPrefab;
	public IxvaRio.ViewContainer ViewRoot;
	public CloudManager Clouds;
	public List<GameObject> CloudList = new List<GameObject>();
	/// <summary>
	/// There are eight TextMesh meters under MeterRoot. The same array goes to CloudManager as its
	/// meters field, and Program prints the text of those whose objects are active.
	/// </summary>
	public TextMesh[] Meters = new TextMesh[8];
	public BonsaiEmitter Emitter;
	public BonsaiTimer Timer;
	public BonSaiGame Game;

	/// <summary>Adds a component and sets its serialized fields by name, as the scene loader does.</summary>
	public static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		T c = go.AddComponent<T>();
		// Fields come as name and value pairs, read two at a time. Add<UIRoot>(uiRoot,
		// "activeHeight", 1136) sets activeHeight to 1136, and a name that no field in the type or
		// its bases has makes Engine.SetField throw MissingFieldException.
		for (int i = 0; i < fields.Length; i += 2) Engine.SetField(c, (string)fields[i], fields[i + 1]);
		return c;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>Builds the scene inactive; Scene.SetActive(true) loads it.</summary>
	public RoundScene()
	{
		// Both roots are inactive while the tree is built. Scene stays so until Program calls
		// SetActive(true), and because Engine.Step skips objects not active in the hierarchy, no
		// script starts before that.
		Prefabs = new GameObject("Prefabs");
		Prefabs.SetActive(false);
		Scene = new GameObject("Scene");
		Scene.SetActive(false);

		// Camera.main returns this camera, the first enabled one on an active object. BonSaiGame
		// maps the pointer through its ScreenToWorldPoint, which centres the screen on the
		// camera's x and y.
		Add<Camera>(Child(Scene, "Main Camera")).transform.position = new Vector3(0, 0, -10);
		Child(Scene, "PlayerSaveData").AddComponent<PlayerSaveData>();

		GameObject uiRoot = Child(Scene, "UI Root");
		Add<UIRoot>(uiRoot, "activeHeight", 1136);
		uiRoot.AddComponent<UIPanel>();
		// ViewRoot serves twice: as the ViewManager's Root, where Main.OpenTutorialMenu2 adds the
		// menu, and as the place where Program looks for the menu with GetComponentInChildren.
		ViewRoot = uiRoot.AddComponent<IxvaRio.ViewContainer>();
		Add<IxvaRio.ViewManager>(Child(Scene, "ViewManager"), "Root", ViewRoot);

		GameObject menu = Child(Prefabs, "TutorialMenu");
		menu.AddComponent<UIPanel>();
		// The menu template lives under Prefabs with its own UIPanel; Main receives its
		// TutorialMenu component as tutorialMenuPrefab.
		Add<Main>(Child(Scene, "Main"), "tutorialMenuPrefab", menu.AddComponent<TutorialMenu>());

		GameObject background = Child(Scene, "BackGround");
		// Six clouds, each with a MeshRenderer, reach CloudManager through CloudList.
		for (int i = 0; i < 6; i++)
		{
			CloudList.Add(Child(background, "Cloud" + i));
			CloudList[i].AddComponent<MeshRenderer>();
		}
		GameObject meterRoot = Child(background, "MeterRoot");
		for (int i = 0; i < Meters.Length; i++) Meters[i] = Child(meterRoot, "Meter" + i).AddComponent<TextMesh>();
		// The offset curve is a straight line from (0, 0) to (1, 1).
		Clouds = Add<CloudManager>(background, "CloudList", CloudList, "MeterRoot", meterRoot,
			"CloudsRoot", Child(background, "CloudsRoot"), "meters", Meters,
			"cloudOffsetCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));

		GameObject speedWhite = Child(Prefabs, "SpeedWhite");
		speedWhite.AddComponent<SpriteRenderer>();
		BonsaiPrefab = MultiBonsai();
		BonsaiEmitter.BonsaiPrefabData data = new BonsaiEmitter.BonsaiPrefabData();
		data.bonsaiPrefab = BonsaiPrefab;
		data.time = 1.5f;
		data.pos = BonsaiEmitter.EmmitPosition.Bottom;
		data.xPos = BonsaiEmitter.EmmitXPosition.Random;
		Emitter = Child(Scene, "BonsaiEmitter").AddComponent<BonsaiEmitter>();
		// Both lists hold this one entry, so whichever list the emitter picks from, it gets the
		// same bonsai.
		Emitter.bonsaiPrefabs.Add(data);
		Emitter.lastBonsaiPrefabs.Add(data);

		GameObject game = Child(Scene, "BonSaiGame");
		// Timer and Game share one object. BonSaiGame's serialized fields point at the timer, the
		// background's CloudManager and the emitter built above, and its Start calls Timer.Init
		// and then emitter.EmmitStart.
		Timer = Add<BonsaiTimer>(game, "speedWhitePrefab", speedWhite);
		Game = Add<BonSaiGame>(game, "timer", Timer, "backGround", Clouds, "emitter", Emitter);
	}

	/// <summary>A multi-cut bonsai: its parts, their lines, the remaining-hit digits and the slash effect.</summary>
	GameObject MultiBonsai()
	{
		// The template sits under the inactive Prefabs root, so its own ParabolaFall never runs.
		GameObject bonsai = Child(Prefabs, "MultiBonsai");
		bonsai.AddComponent<SpriteRenderer>();
		// The root has a collider of radius 1, and each part below gets its own collider.
		// BonSaiGame sends TriggerCutCollider to every collider under the pointer.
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
		// RemainHit starts hidden; TenHit and OneHit are its two digit renderers.
		remainHit.SetActive(false);
		SpriteRenderer ten = Child(remainHit, "TenHit").AddComponent<SpriteRenderer>();
		SpriteRenderer one = Child(remainHit, "OneHit").AddComponent<SpriteRenderer>();
		GameObject slash = Child(Prefabs, "SlashEffect");
		slash.AddComponent<MeshRenderer>();
		slash.AddComponent<SplashEffect>();
		// The slash effect is a separate template outside the bonsai, so Engine.Clone leaves every
		// copy pointing at this one template. It remaps fall, RemainHit, TenHit and OneHit to each
		// copy's own objects.
		Add<MultiFreeCutBonsai>(bonsai, "slashEffectPrefab", slash, "fall", fall, "RemainHit", remainHit, "TenHit", ten, "OneHit", one);
		return bonsai;
	}
}
