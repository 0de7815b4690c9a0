/*
 * Spins 30 degrees per unpaused frame for 0.4 seconds, so the total turn depends on frame rate.
 */
using UnityEngine;
using System.Collections;

public class StartRotation : MonoBehaviour {

	IEnumerator Start() {

		float time = 0.0f;
		while (time < 0.4f) {
			while (BonSaiGame.Instance.GamePaused) {
				yield return null;
			}
			time += Time.deltaTime;
			transform.Rotate (0, 0, 30);
			yield return null;
		}
	}

}
