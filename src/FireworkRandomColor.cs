/*
 * On Start, sets this object's material property _AdditionalColor to a random color from the
 * FireworkManager palette.
 */
using UnityEngine;

/// <summary>
/// オブジェクトにランダムの色をセット
/// </summary>
public class FireworkRandomColor : MonoBehaviour
{
	void Start()
	{	
		renderer.material.SetColor("_AdditionalColor", SingletonMonoBehaviour<FireworkManager>.Instance.GetRandomColor());
	}
}
