using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty world, no saved PlayerPrefs and the stand-ins' defaults.</summary>
public abstract class SceneTest : IDisposable
{
	static readonly string folder = Directory.CreateTempSubdirectory("bonsai-tests").FullName;
	protected readonly StringWriter log = new StringWriter();

	protected SceneTest()
	{
		Engine.Clear();
		Directory.SetCurrentDirectory(folder);
		File.Delete("PlayerPrefs.txt");
		PlayerPrefs.Reload();
		AndroidJavaObject.Calls.Clear();
		Kamcord.Enabled = true;
		Screen.width = 640;
		Screen.height = 1136;
		Engine.Pointer(Vector3.zero, false);
		UICamera.hoveredObject = null;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Console.SetOut(log);
	}

	public void Dispose() { Engine.Clear(); }

	/// <summary>A new object, inactive until the test has wired it.</summary>
	protected static GameObject Obj(string name = "go")
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	protected static GameObject Child(GameObject parent, string name) { return RoundScene.Child(parent, name); }
	protected static T Add<T>(GameObject go, params object[] fields) where T : Component { return RoundScene.Add<T>(go, fields); }

	/// <summary>A wired component on its own object, loaded.</summary>
	protected static T Make<T>(params object[] fields) where T : Component
	{
		GameObject go = Obj(typeof(T).Name);
		T c = Add<T>(go, fields);
		go.SetActive(true);
		return c;
	}

	protected static void Run(int frames, float deltaTime = 1 / 60f)
	{
		for (int i = 0; i < frames; i++) Engine.Step(deltaTime);
	}

	/// <summary>The example's round, loaded; the second tutorial counts as seen unless asked.</summary>
	protected static RoundScene Round(bool tutorialSeen = true)
	{
		if (tutorialSeen) PlayerPrefs.SetInt("Tutorial2", 1);
		RoundScene round = new RoundScene();
		round.Scene.SetActive(true);
		return round;
	}

	/// <summary>Strokes the pointer left and right over a world point, five frames a stroke, left first.</summary>
	protected static void Swipe(Vector3 world, int strokes)
	{
		Vector3 s = new Vector3(320 + world.x * 113.6f, 568 + world.y * 113.6f);
		Engine.Pointer(s, false);
		Run(1);
		for (int k = 0; k < strokes; k++)
		{
			for (int f = 0; f < 5; f++)
			{
				s.x += k % 2 == 0 ? -4 : 4;
				Engine.Pointer(s, true);
				Run(1);
			}
		}
		Engine.Pointer(s, false);
		Run(1);
	}
}

/// <summary>Records the messages a bonsai sends to itself.</summary>
public class Receiver : MonoBehaviour
{
	public string got = "";
	void Miss(Vector3 direction) { got += "Miss;"; }
	void PefectSlash(Vector3 direction) { got += "PefectSlash;"; }
}
