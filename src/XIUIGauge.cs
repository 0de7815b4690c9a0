using UnityEngine;

/// <summary>
/// フレームレートゲージ
/// </summary>
public class XIUIGauge : XIUIData {

    /// <summary>
    /// フレームレートを表示するGameObject
    /// なぜかドラッグできないので手動設定したオブジェクトのNameから参照してください
    /// </summary>
    public UISlider Target;

    /// <summary>
    /// Reads and writes Target directly, so Target must be assigned first.
    /// </summary>
    public float Value
    {
        get { return Target.value; }
        set { Target.value = value; }
    }
}
