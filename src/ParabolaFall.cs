using UnityEngine;

/// <summary>
/// 放物線で飛び上がって落ちる
/// StartVelocity is the vertical speed per frame, downward positive: negative while rising.
/// </summary>
public class ParabolaFall : MonoBehaviour
{
	public bool RandomStartVelocity = true;
	public float StartVelocity;

	[SerializeField]
	private float minStartVelocity = 0.22f;
	[SerializeField]
	private float maxStartVelocity = 0.28f;
	[SerializeField]
	private float gravity = 0.004f;

	void Start()
	{
		// BonsaiEmitter.Create sets a fixed velocity before Start.
		if (RandomStartVelocity)
		{
			StartVelocity = -Random.Range(minStartVelocity, maxStartVelocity);
		}
	}

	void Update()
	{
		BonsaiTimer timer = BonSaiGame.Instance.Timer;
		if (timer.isStop)
		{
			return;
		}
		// Per frame, like UFO and StartRotation, scaled by the stage's fallTimeScale.
		StartVelocity += gravity * timer.fallTimeScale;
		Vector3 pos = transform.position;
		pos.y -= StartVelocity * timer.fallTimeScale;
		transform.position = pos;
	}
}
