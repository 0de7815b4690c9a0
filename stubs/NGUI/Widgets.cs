// Stand-in for the NGUI toolkit's widgets, panel, root, slider, camera and tools. Nothing is drawn:
// each keeps the state the game's scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int depth;
	public Color color = new Color(1, 1, 1, 1);

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;

	/// <summary>There is no atlas here, so the size stays as it is.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	public string text;
}

public class UISlider : MonoBehaviour
{
	float sliderValue;

	public float value
	{
		get { return sliderValue; }
		set { sliderValue = Mathf.Clamp(value, 0, 1); }
	}
}

public class UIPanel : MonoBehaviour
{
	public int depth;
}

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}

public static class NGUITools
{
	/// <summary>The component on the object itself, else on the nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

public static class UICamera
{
	/// <summary>(host) The object under the pointer.</summary>
	public static GameObject hoveredObject;

	public static bool IsHighlighted(GameObject go) { return hoveredObject != null && hoveredObject == go; }
}
