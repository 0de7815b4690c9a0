/*
 * Wraps a label and formats every value through FormatText. Num either writes the formatted number
 * at once or, when DelayTime is set, starts a coroutine that counts the shown number from the old
 * value to the new one over DelayTime seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// NGUIのUILabelをくるんだモノ
/// </summary>
public class XIUIText : XIUIData {
    [SerializeField]
    UILabel Label;
    /// <summary>
    /// 数値表示のアニメーション時間
    /// </summary>
    public float DelayTime = 0.0f;

    /// <summary>
    /// 表示数値。UIRemainTimeに付与すると若干挙動を変ええられる
    /// </summary>
    int num;
    
    /// <summary>
    /// XIUIText.Num表記に参照する文字列
    /// </summary>
    public string FormatText = "{0}";

	void Awake(){
		if(Label == null){
			Label = this.gameObject.GetComponent<UILabel>();
			if(Label == null){
				throw new System.Exception ("NGUI'S UILabel was not found!");
			}
		}
	}
    /// <summary>
    /// 数値型によるラベルの表示値の変更方法
    /// </summary>
    public int Num
    {
        get
        {
            return num;
        }

        set
        {
            // Delays under 0.001 seconds count as none.
            if (DelayTime < 0.001f)
            {
                Label.text = string.Format(FormatText, value);
            }
            else
            {
                StartCoroutine(ChangeValue(value));
            }
            // num is updated right after the coroutine starts, so the coroutine reads the old
            // value as its start and its final line shows the newest value.
            num = value;
        }
    }
    
    /// <summary>
    /// 文字型によるラベルの表示地の変更方法
    /// </summary>
    public string Text
    {
        get
        {
            return Label.text;
        }

        set
        {
			// Text also passes the string through FormatText, so reading Text back returns the
			// formatted result rather than the value set.
			Label.text = string.Format(FormatText, value);
        }
    }

    IEnumerator ChangeValue(int to_num)
    {
        int from_num = num;

        float time = 0.0f;
        while (time < DelayTime)
        {
            // From 10 to 20 with DelayTime 2, at 0.5 s this shows 10 + floor(10 * 0.25) = 12.
            Label.text = string.Format(FormatText, from_num + Mathf.FloorToInt((to_num - from_num) * (time / DelayTime)));
            time += Time.deltaTime;
            yield return null;
        }
        Label.text = string.Format(FormatText, num);
    }

}
