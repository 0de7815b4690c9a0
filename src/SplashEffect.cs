/*
 * Rotates the splash by up to 45° either way and scales it to toScale over 0.2 s. After that it
 * fades alpha to zero over about 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class SplashEffect : MonoBehaviour 
{
	[SerializeField]
	private float toScale = 1f;
	
	private IEnumerator Start()
	{
		transform.Rotate (new Vector3(0f,0f,(Random.Range(-45f,45f))));
		iTween.ScaleTo(gameObject, new Vector3(toScale,toScale,toScale), 0.2f);

		yield return new WaitForSeconds (0.2f);

		Color color = gameObject.renderer.material.color;
		float a = 1;
		while (0 <= a)
		{	
			float step = Time.deltaTime / 0.3f;
			
			a -= step;
			
			color.a = a;
			
			gameObject.renderer.material.color = color;
			
			yield return null;
		}
		
		// The loop exits once alpha is slightly negative, so it is set to exactly 0.
		a = 0;
		color.a = a;
		gameObject.renderer.material.color = color;

	}
}
