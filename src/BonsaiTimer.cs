/*
 * Runs a countdown for one round. Each frame, time grows at a rate that rises with the stage, and
 * RemainTime, RemainingPercent and IsTimeup compare it against gameTime. Down and Upper each
 * cancel any running effect and start a coroutine that takes over the clock through overrideTime.
 * While overrideTime is set, whether by those coroutines or by StopTime, the normal tick is
 * blocked. Both coroutines stall in WaitStop while the game is paused.
 */
using UnityEngine;
using System.Collections;

public class BonsaiTimer : MonoBehaviour {

	private float time = 0.0f;

	[SerializeField]
	private float gameTime = 30;

	private bool overrideTime = false;
	[SerializeField]
	private GameObject speedWhitePrefab;
	private GameObject speedWhite;

	private bool _isUpper = false;
	private bool _isDown = false;
	private bool _isStop = false;

	public float RemainTime {
		get{
			return gameTime - time;
		}
	}

	public bool IsTimeup {
		get{
			return time > gameTime;
		}
	}

	void Update() {
		if (!overrideTime) {
			// The rate is fallTimeScale plus StageIndex * 0.1, so at stage 2 one second adds 1.2 +
			// 0.2 = 1.4.
			time += Time.deltaTime * (fallTimeScale + BonSaiGame.Instance.StageIndex * 0.1f);
		}
	}

	public float RemainingPercent {
		get{
			return RemainTime / gameTime;
		}
	}

	public bool isUpper {
		get{
			return _isUpper;
		}
		private set{
			_isUpper = value;
		}
	}

	public bool isDown {
		get{
			return _isDown;
		}
		private set {
			_isDown = value;
		}
	}

	public bool isStop {
		get{
			return _isStop;
		}
	}

	public float fallTimeScale {
		get{
			return BonSaiGame.Instance.StageIndex * 0.1f + 1.0f;
		}
	}

	public void StopTime(bool is_stop) {
		if (!is_stop) {
			isUpper = false;
		}
		_isStop = is_stop;
		overrideTime = is_stop;
	}

	public void Init() {
		time = 0.0f;
	}


	public void Down() {
		if (speedWhite != null)
		{
			Destroy(speedWhite);
		}
		// The flags are reset here because StopAllCoroutines ends a running effect before that
		// effect can clear them itself.
		isUpper = false;
		isDown = false;
		StopAllCoroutines ();
		StartCoroutine (DownCoroutine());

	}

	IEnumerator DownCoroutine() {
		overrideTime = true;
		isDown = true;
		float downTime = 0.0f;
		while (downTime < 2.0f * fallTimeScale) {
			downTime += Time.deltaTime;
			// Floor(RemainingPercent * 2) is 1 while at least half the time remains and 0 below
			// that; at stage 0 with 60% left, each frame adds 3 * deltaTime.
			time += Time.deltaTime * 2.0f + Time.deltaTime * fallTimeScale * Mathf.Floor(RemainingPercent * 2.0f);
			if (Camera.main != null && Camera.main.gameObject != null) {
				iTween.ShakePosition(Camera.main.gameObject,
				                      new Vector3(0.05f, 0.0f), 0.05f);
			}
			yield return StartCoroutine(WaitStop());
		}
		isDown = false;
		overrideTime = false;
	}



	public void Upper(float upper_velocity = 3.0f) {
		if (speedWhite != null)
		{
			Destroy(speedWhite);
		}
		isUpper = false;
		isDown = false;
		StopAllCoroutines ();
		StartCoroutine (UpperCoroutine(upper_velocity));
	}

	IEnumerator UpperCoroutine(float upper_velocity) {
		overrideTime = true;
		isUpper = true;
		float ac = 0.1f;
		float speed = upper_velocity;
		if (speedWhite != null)
		{
			Destroy(speedWhite);
		}
		speedWhite = Instantiate (speedWhitePrefab)as GameObject;
        SpriteRenderer sp_renderer = speedWhite.GetComponentInChildren<SpriteRenderer>();
		speedWhite.transform.parent = NullableSingletonMonoBehaviour<BonSaiGame>.Instance.BackGround.transform;
        sp_renderer.material.color = new Color(sp_renderer.material.color.r, sp_renderer.material.color.g, sp_renderer.material.color.b, 0.0f);
		float alpha = 0.0f;
		// Speed drops by 0.1 per frame, not per second: from 3.0 the clock runs backwards for
		// about 30 frames, then forwards until speed reaches -1.
		while (speed > -1.0f) {

			speed -= ac;
			time -= Time.deltaTime * speed;
			if (0 > speed) {
				isUpper = false;
				Destroy(speedWhite);
				speedWhite = null;
			} else {
				alpha += 0.2f;
			    sp_renderer.material.color = new Color(sp_renderer.material.color.r, sp_renderer.material.color.g, sp_renderer.material.color.b, alpha);
			}
			yield return StartCoroutine(WaitStop());
		}
		overrideTime = false;
	}

	IEnumerator WaitStop()
	{
		while (BonSaiGame.Instance.GamePaused)
		{
			yield return null;
		}
	}
}
