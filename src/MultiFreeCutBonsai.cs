/*
 * Drives a bonsai that is cut by repeated strokes rather than a single one. Each accepted stroke
 * counts down from SlashCount, shows the remaining number, flashes the sprite and spawns a slash
 * effect; reaching zero sends PefectSlash and disables the component. If the bonsai falls below y
 * -5 first, Miss is sent instead. Child pieces are made inert and pinned to their starting local
 * positions every frame. The first time the bonsai appears, it also opens the second tutorial.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//制限なし用のプレハブ
public class MultiFreeCutBonsai : MonoBehaviour {
	[SerializeField]
	private GameObject slashEffectPrefab;
	[SerializeField]
	private ParabolaFall fall;
	[SerializeField]
	private GameObject RemainHit;
	[SerializeField]
	private SpriteRenderer TenHit;
	[SerializeField]
	private SpriteRenderer OneHit;
	//斬った回数
	private int count = 0;
	//斬るのに必要な撫での数
	[SerializeField]
	private int SlashCount = 30;
	/// <summary>
	/// Set by each trigger and cleared by the next Update; an Update that finds it already clear
	/// re-arms isIgnoreSlash, so a stroke after a break in contact may go in any direction.
	/// </summary>
	private bool isTrigger = false;

	Vector3 prevSlashDirection = Vector3.right;
	float slashTime = 1.0f;

	bool isIgnoreSlash = true;

	Dictionary<int, Vector3> ChildLocalPositions = new Dictionary<int, Vector3>();

	void Start() {

		if (!SingletonMonoBehaviour<PlayerSaveData>.Instance.GetData<bool>(PlayerSaveData.PlayerPrefsKey.Tutorial2, false))
		{
			SingletonMonoBehaviour<PlayerSaveData>.Instance.SaveData(PlayerSaveData.PlayerPrefsKey.Tutorial2, true, false);
			StartCoroutine(openTutorial2Menu());
		}

		foreach (Transform tr in transform) {
			if (tr.GetComponent<BonsaiMaterial>() != null) {
				tr.GetComponent<CircleCollider2D>().enabled = false;
				tr.GetComponent<SpriteRenderer>().sortingOrder = -1;
				tr.FindChild("Line").renderer.enabled = false;

				// Keyed by instance id so that Update can put each piece back where it started.
				ChildLocalPositions[tr.GetInstanceID()] = tr.localPosition;
			}
		}
	}

	IEnumerator openTutorial2Menu()
	{
		yield return new WaitForSeconds(1f);
		while (BonSaiGame.Instance.GamePaused)
		{
			yield return null;
		}
		if (Main.Instance != null)
		{
			Main.Instance.OpenTutorialMenu2();
		}
	}

	void Update() {

		if (isTrigger) {
			isTrigger = false;
		} else {
			isIgnoreSlash = true;
		}

		slashTime += Time.deltaTime;

		if (fall != null && fall.StartVelocity > 0) {
			Vector3 pos = transform.position;
			if (pos.y < -5.0f) {
				gameObject.SendMessage("Miss",BonSaiGame.Instance.SlashDirection);
				// A negative velocity keeps this branch from firing again once Miss has been sent.
				fall.StartVelocity = -0.15f;
				enabled = false;
			}
		}

		foreach (Transform tr in transform) {
			if (tr.GetComponent<BonsaiMaterial>() != null) {
				tr.localPosition = ChildLocalPositions[tr.GetInstanceID()];
			}
		}
	}


	void TriggerCutCollider(Collider2D cut_collider) {
		isTrigger = true;

		float angle = Vector2.Angle(prevSlashDirection, BonSaiGame.Instance.SlashDirection);
		Vector3 cross = Vector3.Cross(prevSlashDirection, BonSaiGame.Instance.SlashDirection);
		float sign = Mathf.Sign(cross.z);
		// Signed turn from the previous stroke: previous right and current up give 90 with a
		// positive cross z, hence -90, which the check below drops.
		angle *= -sign;

		if (slashTime <= 0.06f) {
			return;
		}

		if (Mathf.Approximately(angle, -90.0f)) {
			return;
		}

		// During continuous contact, a stroke counts only after turning at least 100 degrees.
		if (!isIgnoreSlash && Mathf.Abs(angle) < 100.0f) {
			return;
		}

		if (prevSlashDirection == BonSaiGame.Instance.SlashDirection) {
			return;
		}

		isIgnoreSlash = false;

		// The angle is reused as the signed angle from the x axis and only rotates the slash
		// effect.
		angle = Vector2.Angle(Vector2.right, BonSaiGame.Instance.SlashDirection);
		cross = Vector3.Cross(Vector3.right, BonSaiGame.Instance.SlashDirection);
		sign = Mathf.Sign(cross.z);
		angle *= sign;


		prevSlashDirection = BonSaiGame.Instance.SlashDirection;
		slashTime = 0.0f;

		count++;

		if (count >= SlashCount) {
			if (RemainHit != null) RemainHit.gameObject.SetActive(false);
			gameObject.SendMessage("PefectSlash",BonSaiGame.Instance.SlashDirection);
			enabled = false;
		} else {

			if (RemainHit != null) {
				RemainHit.gameObject.SetActive(true);
				setNumber(SlashCount - count);
			}
			if (ChildLocalPositions.Count != 0) {
				Debug.Log("here");

				// Dims the sprite to 0.6 alpha over 0.1 s, then the delayed tween below restores
				// it over 0.3 s.
				iTween.ValueTo (gameObject, iTween.Hash (
			"from", 1.0f, 
			"to", 0.6f, 
			"time", 0.1f, 
			"easetype", "easeInOutCubic", 
			"looptype", "none", 
			"onupdate", "ValueChangeAlpha"));

				iTween.ValueTo (gameObject, iTween.Hash (
			"from", 0.6f, 
			"to", 1.0f, 
			"time", 0.3f, 
			"easetype", "easeOutQuad", 
			"looptype", "none", 
			"delay", 0.11f, 
			"onupdate", "ValueChangeAlpha"));

			}

			if(slashEffectPrefab != null) {
				GameObject slashEffect = Instantiate (slashEffectPrefab, Vector3.zero,
				                                      Quaternion.Euler (new Vector3 (0, 0, angle))) as GameObject;
				slashEffect.transform.parent = transform;
				slashEffect.transform.position = transform.position;
				slashEffect.transform.Translate (0.0f, 0.0f, -0.01f);

				iTween.ColorTo (slashEffect, iTween.Hash (
				"a", 0.0f, 
				"r", 1.0f,
				"g", 1.0f,
				"b", 1.0f,
				"time", 0.7f));
			}
		}

	}

	void setNumber(int number)
	{
		// Digits come from sprites in Resources named by the digit; 23 shows 2 and 3, and 7 shows
		// 0 and 7.
		if (number < 10)
		{
			OneHit.sprite = Resources.Load<Sprite>(number.ToString());
			TenHit.sprite = Resources.Load<Sprite>("0");
		}
		else
		{
			OneHit.sprite = Resources.Load<Sprite>((number % 10).ToString());
			TenHit.sprite = Resources.Load<Sprite>((Mathf.FloorToInt(number / 10)).ToString());
		}
	}

	void ValueChangeAlpha(float value)
	{
		SpriteRenderer bonsaiRenderer = gameObject.GetComponent<SpriteRenderer>();
		Color c = bonsaiRenderer.color;
		c.a = value;
		bonsaiRenderer.color = c;
	}


}
