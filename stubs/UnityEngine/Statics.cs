// Stand-in for the engine's static services: Mathf, Random, Time, Screen, Debug, Resources,
// PlayerPrefs, Input, Physics2D and the script attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
		public static float Ceil(float f) { return (float)Math.Ceiling(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Sign(float f) { return f >= 0 ? 1 : -1; }
		public static float Abs(float f) { return Math.Abs(f); }
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), 1e-5f); }
	}

	public static class Random
	{
		/// <summary>
		/// Unity's float Range, unlike this one, can return max itself.
		/// </summary>
		static readonly System.Random random = new System.Random();
		/// <summary>The maximum excluded.</summary>
		public static float Range(float min, float max) { return min + (float)(random.NextDouble() * (max - min)); }
		/// <summary>The maximum excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		internal static double now;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable sizes in this stub; Unity reports the real screen size.
		/// </summary>
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Input
	{
		internal static bool held;
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// Only button 0 can be held in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
	}

	public static class Physics2D
	{
		/// <summary>The enabled circle colliders on active objects whose circle holds the point.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			List<Collider2D> hits = new List<Collider2D>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				CircleCollider2D c = go.GetComponent<CircleCollider2D>();
				if (c == null || !c.enabled) continue;
				Vector3 d = go.transform.position;
				// z is ignored and the radius is not scaled by the object's scale. Unity tests 2D
				// colliders of every shape and scales a circle by its transform.
				if (new Vector3(point.x - d.x, point.y - d.y).magnitude <= c.radius) hits.Add(c);
			}
			return hits.ToArray();
		}
	}

	/// <summary>
	/// Reads the Resources folder copied next to the game: a .png is a Sprite, a .prefab an asset object
	/// holding a component of each type that an "m_Script:" line names.
	/// </summary>
	public static class Resources
	{
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png")) return new Sprite { name = path };
			if (!File.Exists(file + ".prefab")) return null;
			GameObject asset = new GameObject(path);
			asset.active = false;
			foreach (string line in File.ReadAllLines(file + ".prefab"))
			{
				string typeName = line.Trim();
				if (!typeName.StartsWith("m_Script: ")) continue;
				typeName = typeName.Substring("m_Script: ".Length);
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type type = assembly.GetType(typeName);
					if (type != null) { Engine.Attach(asset, (Component)Activator.CreateInstance(type, true)); break; }
				}
			}
			return asset;
		}

		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	/// <summary>Keeps the values in memory; Save writes them all to PlayerPrefs.txt in the working directory, read back by the next run.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(FileName)) return values;
				foreach (string line in File.ReadAllLines(FileName))
				{
					string[] part = line.Split('\t');
					string text = Uri.UnescapeDataString(part[2]);
					values[Uri.UnescapeDataString(part[0])] = part[1] == "i" ? int.Parse(text, CultureInfo.InvariantCulture)
						: part[1] == "f" ? (object)float.Parse(text, CultureInfo.InvariantCulture) : text;
				}
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + type + "\t" + Uri.EscapeDataString(Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
			}
			File.WriteAllLines(FileName, lines);
		}

		/// <summary>(host) Forgets what is in memory, so the next read starts from the saved file, as a new run does.</summary>
		public static void Reload() { values = null; }
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
}
