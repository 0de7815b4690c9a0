/*
 * Shows one child at a time from an ordered list of frame objects, picked either by index or by
 * object name. Setting Num or Label records which way the frame was chosen, stores the value, and
 * activates the match while deactivating the rest. Each lookup also fills in the other field, so
 * the index and the name stay in step. The fields are serialized, so the choice persists with the
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// NGUI上でパラパラ漫画
/// </summary>
[ExecuteInEditMode]
public class XIUIFrame : XIUIData {

    [SerializeField]
    public List<GameObject> FrameKeys;

    [HideInInspector]
    [SerializeField]
    int num = 0;
    [SerializeField]
    [HideInInspector]
    string label;
    [HideInInspector]
    [SerializeField]
    FrameCategory frameCategory = FrameCategory.Num;

    public enum FrameCategory
    {
        Label,
        Num,
    };

    public FrameCategory Category
    {
        get { return frameCategory; }
    }

    /// <summary>
    /// 番号指定
    /// </summary>
    public int Num
    {
        get { return this.num; }
        set
        {
            this.frameCategory = FrameCategory.Num;
            this.num = value;
            this.gotoFrameByIdx(this.num);
        }
    }
    /// <summary>
    /// ラベル指定
    /// </summary>
    public string Label
    {
        get { return this.label; }
        set
        {
            this.frameCategory = FrameCategory.Label;
            this.label = value;
            this.gotoFrameByLabel(this.label);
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
            frame.SetActive(frame_idx == i);
            // Keeps label in step so Label reads the shown frame's name; an out-of-range index
            // hides every frame and leaves label unchanged.
            if(frame_idx == i)this.label = frame.name;

        }
    }

    /// <summary>
    /// 切り替え処理的な方
    /// </summary>
    /// <param name="label_name"></param>
    protected void gotoFrameByLabel(string label_name)
    {
        for (var i = 0; i < FrameKeys.Count; i++)
        {
            GameObject frame = FrameKeys[i];
            if (frame == null) continue;
            frame.SetActive(FrameKeys[i].name == label_name);
            // If several frames share the name, all of them are activated and num ends at the last
            // one; with no match every frame is hidden and num is kept.
            if(frame.name == label_name) this.num = i;
        }
    }
}
