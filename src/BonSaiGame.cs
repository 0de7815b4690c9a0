using UnityEngine;

/// <summary>
/// ゲーム本体。タイマー、ボーサイの生成、背景、スラッシュ操作をまとめる
/// </summary>
public class BonSaiGame : NullableSingletonMonoBehaviour<BonSaiGame>
{
	[SerializeField]
	private BonsaiTimer timer;
	[SerializeField]
	private CloudManager backGround;
	[SerializeField]
	private BonsaiEmitter emitter;

	public int StageIndex = 0;

	/// <summary>
	/// ポーズ中かどうか
	/// </summary>
	public bool GamePaused { get; set; }

	private Vector3 slashDirection = Vector3.right;
	private Vector3 prevMousePosition;

	public BonsaiTimer Timer
	{
		get
		{
			return timer;
		}
	}

	public CloudManager BackGround
	{
		get
		{
			return backGround;
		}
	}

	/// <summary>
	/// 最後に指を動かした向き
	/// </summary>
	public Vector3 SlashDirection
	{
		get
		{
			return slashDirection;
		}
	}

	/// <summary>
	/// Within the emitter's last lastSpurtTime seconds.
	/// </summary>
	public bool IsLastSpurt
	{
		get
		{
			return Timer.RemainTime <= emitter.lastSpurtTime;
		}
	}

	void Start()
	{
		Timer.Init();
		emitter.EmmitStart();
	}

	void Update()
	{
		if (GamePaused)
		{
			return;
		}

		// The height follows the time left until the emitter stops, which time-up does.
		if (!emitter.IsGameEnd())
		{
			SetBackGroundPos(Timer.RemainingPercent);
			if (Timer.IsTimeup)
			{
				emitter.EmmitStop();
			}
		}

		UpdateSlash();
	}

	/// <summary>
	/// While button 0 is held and the pointer moves, the move gives SlashDirection and every
	/// collider under the pointer is told it was cut.
	/// </summary>
	void UpdateSlash()
	{
		Vector3 mousePosition = Input.mousePosition;
		if (Input.GetMouseButton(0) && mousePosition != prevMousePosition)
		{
			slashDirection = (mousePosition - prevMousePosition).normalized;
			Vector2 point = Camera.main.ScreenToWorldPoint(mousePosition);
			foreach (Collider2D cut_collider in Physics2D.OverlapPointAll(point))
			{
				cut_collider.SendMessage("TriggerCutCollider", cut_collider);
			}
		}
		prevMousePosition = mousePosition;
	}

	/// <summary>
	/// 背景の高さを残り時間の割合で設定
	/// </summary>
	public void SetBackGroundPos(float remainingPercent)
	{
		BackGround.SetGamePar(remainingPercent);
	}
}
