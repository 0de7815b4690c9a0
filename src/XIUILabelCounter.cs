/*
 * Moves a label's number toward a target at a constant rate, so the change takes CountTime
 * seconds, then raises OnCounterStop. Setting Current or CountTo recomputes the rate from the
 * remaining gap, while SetCurrent jumps straight to a value with no animation. Update advances the
 * float value by the rate times frame time and clamps it at the target.
 */
using UnityEngine;
using System;

/// <summary>
/// ラベルの数値を徐々に増減させる
/// </summary>
public class XIUILabelCounter : XIUIData
{
    /// <summary>
    /// 計測対象
    /// </summary>
    public UILabel Label;
    /// <summary>
    /// 現在の値
    /// </summary>
    float current;
    /// <summary>
    /// 計測終了値
    /// </summary>
    int countTo;
    /// <summary>
    /// 数字を増やして行くのにかかる時間(秒)
    /// </summary>
    public float CountTime = 1.0f;

    /// <summary>
    /// １秒当たりの増加値
    /// </summary>
    float stepParSeconds;

    /// <summary>
    /// 3桁区切りのカンマを付けるかどうか
    /// </summary>
    public bool withCommma;

    /// <summary>
    /// カウンターが終了した時のイベントハンドラ
    /// </summary>
    public Action OnCounterStop;

    public int Current
    {
        // Reads the floor of the float, so 12.9 shows as 12 and -0.5 as -1.
        get { return Mathf.FloorToInt(current); }
        set
        {
            // Resets the start point, so the rate is recomputed over the full CountTime again.
            current = value;
            setStep();
        }
    }

    public int CountTo
    {
        get { return countTo; }
        set
        {
            countTo = value;
            setStep();
        }
    }

    public void SetCurrent(int in_current)
    {
        current = in_current;
        countTo = in_current;
        stepParSeconds = 0.0f;
    }

    void setStep()
    {
        // From 100 to 400 with CountTime 2 this gives 150 per second.
        this.stepParSeconds = (this.countTo - this.current) / this.CountTime;
    }

    // Use this for initialization
    void Start()
    {
        // With withCommma, 1234567 shows as 1,234,567 where the culture groups digits with commas.
        Label.text = withCommma ? string.Format("{0:#,0}", Current) : Current.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // A zero rate means idle and the label is not redrawn; SetCurrent sets this state without
        // refreshing the text.
        if (stepParSeconds == 0.0f) { return; }

        current += stepParSeconds * Time.deltaTime;

        if (0.0f < stepParSeconds)
        {
            // Clamps to the target so an overshoot never shows, then stops and notifies once.
            if (current >= countTo)
            {
                current = countTo;
                stepParSeconds = 0.0f;
                if (OnCounterStop != null)OnCounterStop();
            }
        }
        else
        {
            if (current <= countTo)
            {
                current = countTo;
                stepParSeconds = 0.0f;
                if (OnCounterStop != null) OnCounterStop();
            }
        }
        Label.text = withCommma ? string.Format("{0:#,0}", Current) : Current.ToString();
    }
}
