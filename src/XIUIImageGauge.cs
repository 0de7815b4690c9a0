/*
 * Fills a gauge by activating the first Num frame objects in list order and deactivating the rest.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI上でパラパラ漫画
/// </summary>
[ExecuteInEditMode]
public class XIUIImageGauge : XIUIData
{

    [SerializeField]
    public List<GameObject> FrameKeys;

    [SerializeField]
    [HideInInspector]
    int num = 0;

    /// <summary>
    /// 番号指定
    /// </summary>
    public int Num
    {
        get { return this.num; }
        set
        {
            this.num = value;
            this.gotoFrameByIdx(this.num);
        }
    }

    /// <summary>
    /// 切り替え処理的な方
    /// </summary>
    /// <param name="frame_idx"></param>
    protected void gotoFrameByIdx(int frame_idx)
    {
        for (var i = 0; i < FrameKeys.Count; i++)
        {
            GameObject frame = FrameKeys[i];
            if (frame == null) continue;
            // Frame i shows when Num exceeds i, so Num 3 shows indices 0 to 2, and zero or less
            // hides them all.
            frame.SetActive(frame_idx >= i + 1);
        }
    }
}
