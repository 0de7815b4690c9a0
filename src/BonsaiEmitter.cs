using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ボーサイを生成する
/// </summary>
public class BonsaiEmitter : MonoBehaviour
{
	/// <summary>
	/// ボーサイのデータ構造
	/// </summary>
	[System.Serializable]
	public class BonsaiPrefabData
	{
		public GameObject bonsaiPrefab;
		public float time;
		public EmmitPosition pos;
		public EmmitXPosition xPos;
	}
	/// <summary>
	/// 生成開始の垂直位置
	/// </summary>
	public enum EmmitPosition
	{
		Top,
		Bottom,
	}
	/// <summary>
	/// 生成開始の水平位置
	/// </summary>
	public enum EmmitXPosition
	{
		Random,
		Zero,
	}
	
	private const float EMMIT_X = 2f; //　生成開始の水平方向の位置

	private const float zStep = 0.01f;

	/// <summary>
	/// _bonsaiPrefebsList登録されているボーサイのPrefebを指定された時間ごとにインスタンス化
	/// インスタンス化が落下確率になる
	/// </summary>
	[SerializeField,HideInInspector]
	public List<BonsaiPrefabData> bonsaiPrefabs = new List<BonsaiPrefabData>();
	[HideInInspector,SerializeField]
	public List<BonsaiPrefabData> lastBonsaiPrefabs = new List<BonsaiPrefabData>();


	public int Norma = 50;
	public float lastSpurtTime = 3.0f;


	private float emmitTime;
	private float emmitZ;

	private bool isStop = true;
	private BonsaiPrefabData nowData;

	private bool kaboomFlag = false;

	/// <summary>
	/// Gets a value indicating whether this instance is stop.
	/// </summary>
	/// <value><c>true</c> if this instance is stop; otherwise, <c>false</c>.</value>
	public bool IsStop
	{
		get
		{
			return isStop;
		}
	}

	/// <summary>
	/// インスタンス化開始
	/// </summary>
	public void EmmitStart()
	{
		isStop = false;
	
		// 時間ごとにボーサイを一つづつインスタンス化

		Create();
	}

	/// <summary>
	/// 毎フレーム、
	/// </summary>
	void Update()
	{
		// A stopped game timer also freezes emission. fallTimeScale stretches or shrinks each
		// interval.
		if(NullableSingletonMonoBehaviour<BonSaiGame>.Instance.Timer.isStop)
		{
			return;
		}

		if(isStop)
		{
			return;
		}

		emmitTime += Time.deltaTime * NullableSingletonMonoBehaviour<BonSaiGame>.Instance.Timer.fallTimeScale;

		if( nowData != null && emmitTime > nowData.time)
		{	
			// Subtracting keeps the leftover time. The wait comes from the last created item, and
			// at most one item is created per frame.
			emmitTime -= nowData.time;

			Create();
		}		
	}

	/// <summary>
	/// ボーサイの生成を停止する
	/// </summary>
	public void EmmitStop()
	{
		isStop = true;
		// Resets z so the next run starts again from 0.01.
		emmitZ = 0;
	}

	/// <summary>
	/// ゲームが終了しているかどうかこのインスタンスのフィールドのisStopで見る
	/// </summary>
	/// <returns><c>true</c>, if game end was ised, <c>false</c> otherwise.</returns>
	public bool IsGameEnd()
	{
		return isStop;
	}

	/// <summary>
	/// 生成する。
	/// </summary>
	/// <returns>
	/// 生成したボーサイのPositionをかえす
	/// </returns>
	/// <param name='xPos'>
	/// 生成する水平位置
	/// </param>
	public Vector3? Create(BonsaiPrefabData targetPrefab = null, float xPos = 0f,float yPos = -6f,float? fallVelocity = null,bool overrideStop = false)
	{
		// overrideStop lets callers spawn while stopped. This still replaces nowData, which sets
		// the next wait.
		if(isStop && overrideStop == false)
		{
			return null;
		}
		
		if(targetPrefab == null)
		{
			nowData = GetPrefab();
		}
		else
		{
			nowData = targetPrefab;
		}
		// Each spawn sits 0.01 further in z, which keeps the overlap order stable.
		emmitZ += zStep;
		Vector3 pos = new Vector3(xPos,yPos,emmitZ);
		if(nowData.xPos == EmmitXPosition.Random)
		{	
			// Random x lies in [-2, 2]; Zero keeps the xPos argument.
			pos.x = Random.Range(-EMMIT_X,EMMIT_X);
		}
		GameObject bonsai = (GameObject)Instantiate(nowData.bonsaiPrefab,pos,Quaternion.identity);
		bonsai.transform.parent = this.transform;

		if(fallVelocity != null)
		{
			// A fixed fallVelocity needs a ParabolaFall on the bonsai or one of its children.
			ParabolaFall pf = bonsai.GetComponentInChildren<ParabolaFall>();
			pf.RandomStartVelocity = false;
			pf.StartVelocity = fallVelocity.Value;
		}
		return pos;
	}

	/// <summary>
	/// 設定済みのボーサイから一個選ぶ
	/// </summary>
	/// <returns></returns>
	private BonsaiPrefabData GetPrefab()
	{

		if(NullableSingletonMonoBehaviour<BonSaiGame>.Instance.IsLastSpurt)
		{
			// During the last spurt only lastBonsaiPrefabs is used. An empty list throws.
			int n = Random.Range(0, lastBonsaiPrefabs.Count);
			return lastBonsaiPrefabs[n];
		}

		int x = Random.Range(0,bonsaiPrefabs.Count);
		
		return bonsaiPrefabs[x];
	}
}
