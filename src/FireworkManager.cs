/*
 * Singleton palette. GetRandomColor picks uniformly from colors, which must be non-empty or the
 * indexing throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireworkManager : SingletonMonoBehaviour<FireworkManager>
{
	[SerializeField]
	private List<Color> colors = new List<Color>();

	public Color GetRandomColor()
	{
		int n = Random.Range(0, colors.Count);
		
		return colors[n];
	}
}
