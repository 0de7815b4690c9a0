/*
 * Keeps one registered instance per type T in a static field. Awake registers the first instance,
 * and any later duplicate destroys its own component and throws. OnDestroy clears the field only
 * for the registered object, calling OnDestroySingleton first.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance = null;
	public static T Instance { get { return instance; } }

	void Awake()
	{
		if (HasInstance)
		{
			DestroySelf();
			throw new System.Exception(string.Format("Instance of {0} is exsisted!!",typeof(T)));
		}
		else
		{
			instance = this as T;
			OnAwake();
		}

	}

	/// <summary>
	/// インスタンスに対して破棄の有無を判定してるよ
	/// </summary>
	/// <value><c>true</c> if this instance exsisted; otherwise, <c>false</c>.</value>
	public static bool isExsisted
	{
		get
		{
			return instance != null;
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{

			OnDestroySingleton();
			instance = null;
		}
	}

	/// <summary>
	/// インスタンスがあるかを確認
	/// </summary>
	/// <value><c>true</c> if has instance; otherwise, <c>false</c>.</value>
	public bool HasInstance 
	{ 
		get { return instance != null; }
	}
	//グローバルオブジェクトな場合に指定
	public bool isGlobalObject = false;

	/// <summary>
	/// Overrides should call this base version, or isGlobalObject will no longer keep the object
	/// across scene loads.
	/// </summary>
	protected virtual void OnAwake()
	{
		if (isGlobalObject)
		{
			//グローバルオブジェクトに設定
			DontDestroyOnLoad(this.gameObject);
		}
	}
	//OnDestroyが呼ばれるタイミングが特定できないから、呼んどくよ
	protected virtual void OnDestroySingleton()
	{

	}

	public void DestroySelf()
	{
		if (instance == null) return;
		Destroy(this);
	}
}
