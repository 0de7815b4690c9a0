using UnityEngine;

/// <summary>
/// SingletonMonoBehaviourのインスタンスが確実に存在するとは限らない場合はこちらを使用してください
/// </summary>
public abstract class NullableSingletonMonoBehaviour<T> : SingletonMonoBehaviour<T> where T : MonoBehaviour
{
}
