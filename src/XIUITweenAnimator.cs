/*
 * Stages a set of optional tweens to start after a delay. Init disables them and sets the delay to
 * delay_factor times StartDelay. Update then adds frame time until the delay passes, and enables
 * and plays them all.
 */
using UnityEngine;

public class XIUITweenAnimator : MonoBehaviour {
	public TweenPosition PositionAnimator; //座標による移動アニメーション
	public TweenColor ColorAnimator; //色変更アニメーション
	public TweenScale ScaleAnimator; //拡縮アニメーション
	public TweenRotation RotateAnimator; //回転アニメーション
	public TweenAlpha AlphaAnimator; //透明度操作アニメーション

	public float StartDelay = 0.0f; //TweenAnimGroupがアニメを実行する場合の遅延時間
	private float delaySequence; //最後に生成された物から、何秒後に実行されるか
	private float timeSum = 0; //やった間計測値
	private bool isAnimStart = false; //アニメーションフラグ

	//同じの生成された時は対応できないため、遅延値に相対値を入れる
	public void Init(float delay_factor) {
        // A factor of 3 with StartDelay 0.2 starts the tweens after 0.6 seconds.
        delaySequence = delay_factor * StartDelay;
		EnableTweenAnim(false);
		timeSum = 0;
		isAnimStart = false;
    }

	public void Update(){
		if(!isAnimStart){
			timeSum += Time.deltaTime;
			if(timeSum >= delaySequence) {
				EnableTweenAnim(true);
			}
		}
	}

    public void EnableTweenAnim(bool val) {
		// Once true, this also stops the delay count in Update.
		isAnimStart = val;
        SetEnabled(PositionAnimator, val);
        SetEnabled(ColorAnimator, val);
        SetEnabled(ScaleAnimator, val);
        SetEnabled(RotateAnimator, val);
        SetEnabled(AlphaAnimator, val);
    }

    private static void SetEnabled(UITweener tween, bool val)
    {
        if (tween != null)
        {
            tween.enabled = val;
			// Playing forward and then resetting to the beginning restarts each tween from its
			// start; when disabling, only the reset is applied.
			if(val){tween.PlayForward();}
            tween.ResetToBeginning();
        }
    }
}
