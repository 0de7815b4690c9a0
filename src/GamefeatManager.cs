/*
 * Wraps an Android icon-ad plugin through Unity's Java bridge. Init fetches the current activity,
 * activates the plugin, lays out a row of icons along the bottom and loads them. Pause and resume
 * stop or restart the icons, and Hide and Show toggle their visibility. All plugin calls use the
 * activity handle stored by Init or by a resume.
 */
using UnityEngine;

public class GamefeatManager{
	
	private AndroidJavaClass GamefeatPlugin;
	
	private AndroidJavaClass UnityPlayer;
	
	private AndroidJavaObject CurrentActivity;

	public GamefeatManager() {}

	/// <summary>
	/// グリッド形式で設置する場合
	/// </summary>
	public void Init()
	{
		UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		CurrentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		GamefeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		GamefeatPlugin.CallStatic("activateGF", new object[]{CurrentActivity, false, true, false});
		GamefeatPlugin.CallStatic("initIconAd", new object[]{CurrentActivity});

		// Sizes scale with screen height against 1136: at height 1136, per is 0.6, each icon is
		// 108 pixels square and the row sits 12 pixels above the bottom.
		float per = Screen.height / 1136.0f * 0.6f;
		int h = Mathf.FloorToInt(180.0f * per);
		int w = Mathf.FloorToInt(180.0f * per);

		int m = Mathf.FloorToInt(20.0f * per);
		// The spare width is shared among the n + 1 gaps. At width 640, n = 5 and margin = 16.
		// Offsets are 16, 140 … 512.
		int n = Mathf.FloorToInt((float)Screen.width/w);
		int margin = Mathf.FloorToInt((float)(Screen.width - w * n) / (n + 1));
		
		for (int i = 0; i < n; i++) {

			int width_offset = (w + margin) * i + margin;
			if (width_offset + w > Screen.width) break;
			GamefeatPlugin.CallStatic("setIconAd", new object[]{
				CurrentActivity, w, h, width_offset, Screen.height - h - m});
		}

		GamefeatPlugin.CallStatic("loadIconAd", new object[]{CurrentActivity});
	}

	/// <summary>
	/// pause = false resume
	/// </summary>
	/// <param name="pause_status">If set to <c>true</c> pause.</param>
	public void OnApplicationPause (bool pause_status)
        {
            //pauseなら止める
		if (pause_status) {
			// This branch uses GamefeatPlugin without a null check, so Init must have run first.
			GamefeatPlugin.CallStatic ("stopIconAd", new object[]{CurrentActivity});
		} else {
				//Resumeなら再開する
                UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		    CurrentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		    GamefeatPlugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		    GamefeatPlugin.CallStatic("activateGF", new object[]{CurrentActivity, false, true, false});
			GamefeatPlugin.CallStatic("startIconAd", new object[]{CurrentActivity});
		}
	}

	//アイコンを消す
	public void HideIconAd()
	{
		// Before Init the handles are null, so this method and ShowIconAd do nothing.
		if (GamefeatPlugin != null && CurrentActivity != null)
		{
			GamefeatPlugin.CallStatic("invisibleIconAd", new object[]{CurrentActivity});
		}
	}

	//アイコンを表示する
	public void ShowIconAd()
	{
		if (GamefeatPlugin != null && CurrentActivity != null)
		{
			GamefeatPlugin.CallStatic("visibleIconAd", new object[]{CurrentActivity});
		}

	}

	public void OnDisable()
	{
	}
}
