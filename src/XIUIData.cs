/*
 * Base for the wrapper components, holding a name and an auto-generation opt-out flag.
 */
using UnityEngine;

/// <summary>
/// NGUIラッパーコンポーネントのベースクラス
/// </summary>
public class XIUIData : MonoBehaviour {
    public string ObjectName;
    public bool IgnoreAutoGenarate = false;
}
