// Stand-in for the engine's built-in components: renderers and materials, sprites, text meshes,
// colliders, audio, the camera, and the bridge to Android Java plug-ins. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Vector2 mainTextureOffset;
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : new Color(1, 1, 1, 1); }
	}

	public class Renderer : Behaviour
	{
		Material shared = new Material();
		public Material material { get { return shared; } set { shared = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public int sortingOrder;
	}

	public class Sprite : Object { }

	public class TextMesh : Component
	{
		public string text;
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy && !go.destroyed) return c;
				}
				return null;
			}
		}

		/// <summary>An orthographic camera at its position: the screen's height spans twice orthographicSize.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (screen.x - Screen.width / 2f) * unit, p.y + (screen.y - Screen.height / 2f) * unit, p.z + screen.z);
		}
	}

	/// <summary>
	/// The bridge to a Java plug-in, which can't run here: each static call is recorded in Calls as
	/// "Class.method(args)" and logged.
	/// </summary>
	public class AndroidJavaObject
	{
		public static readonly List<string> Calls = new List<string>();
		readonly string javaName;
		internal AndroidJavaObject(string name) { javaName = name; }
		public override string ToString() { return javaName; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) where T : AndroidJavaObject
		{
			return (T)new AndroidJavaObject(this + "." + fieldName);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			string call = this + "." + methodName + "(" + string.Join(", ", args) + ")";
			Calls.Add(call);
			Debug.Log(call);
		}
	}
}
