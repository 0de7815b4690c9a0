using UnityEngine;
/// <summary>
/// 動画共有画面の状態を表すクラス
/// </summary>
public class VideoRecordManager: NullableSingletonMonoBehaviour<VideoRecordManager>
{
	/// <summary>
	/// 動画共有画面の状態を表すクラス
	/// </summary>
	public class VideoSettings
	{
		public bool RecordFeatureAvailable;	// アプリから録画機能が利用出来る状態かどうか
		public bool VideoRecordEnable; 		//　録画ＯＮ／ＯＦＦのフラグ
	}
	
	[SerializeField]
	public VideoSettings CurrentVideoSettings	{ get; private set;	}	// 現在の動画共有画面の状態を保持

	[SerializeField]
	private VideoRecordStatusDialog videoRecordStatusDialogPrefab;
	private VideoRecordStatusDialog videoRecordStatusDialogScreen;

	// 録画時間取得用
	private Kamcord kc;
	private float recordingStartedAt;
	private float recordingEndedAt;
	
	private bool isVideoRecorded;

	/// <summary>
	/// 動画アップロード進捗状況
	/// </summary>
	public float UploadPercentage;
	
	/// <summary>
	/// アップロード中かどうか
	/// </summary>
	public bool IsUploading;

	/// <summary>
	/// 動画録画が可能かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is video record available; otherwise, <c>false</c>.</value>
	public bool IsVideoRecordingAvailable
	{
		get
		{
			// Start sets this true only when the saved flag is on and Kamcord reports that it is
			// enabled.
			return CurrentVideoSettings.VideoRecordEnable;
		}
	}
	/// <summary>
	/// 設定した値を保存
	/// </summary>
	/// <param name="force">If set to <c>true</c> force.</param>
	public void ApplyVideoSettings(bool force=false)
	{
		saveVideoSettings (force);
	}

	/// <summary>
	/// 設定を一時的に適応し確認する場合に利用
	/// </summary>
	/// <param name="vs">VideoSettings</param>
	public void VideoSettingsPreview(VideoSettings vs)
	{
		// Replaces the settings object without saving it; ApplyVideoSettings persists it. vs must
		// not be null, because every later read dereferences CurrentVideoSettings.
		CurrentVideoSettings = vs;
	}

	/// <summary>
	/// 現在の設定をPlayersaveへ保存
	/// </summary>
	/// <param name="force">If set to <c>true</c> force.</param>
	private void saveVideoSettings(bool force=false)
	{
		// Saved as 1/0. Start treats only 1 as on, and a missing key defaults to 0 (off).
		int videoRecordOnOff = CurrentVideoSettings.VideoRecordEnable ? 1 : 0;
		SingletonMonoBehaviour<PlayerSaveData>.Instance.SaveData (PlayerSaveData.PlayerPrefsKey.Settings_Video_Record_OnOff, videoRecordOnOff,force);
	}

	/// <summary>
	/// 録画開始
	/// </summary>
	public void StartRecording()
	{
		// Ends any recording still running so a fresh one can begin. isVideoRecorded stays true
		// after the first recording, which lets ShareVideo open the view.
		if(Kamcord.IsRecording())
		{
			Kamcord.StopRecording();
		}

		if(CurrentVideoSettings.VideoRecordEnable)
		{
			Kamcord.StartRecording();

			recordingStartedAt = Time.time;
			
			isVideoRecorded = true;
		}
	}

	public void CancelVideoShare()
	{
		closeVideoUploadProgressScreen ();
	}

	/// <summary>
	/// 録画終了
	/// </summary>
	public void StopRecording(int level,int score)
	{
		// Only a running recording gets a title and metadata. Level 3 with score 1200 gives
		// "TsukiTaka - Lv:3 Score:1200".
		if(Kamcord.IsRecording())
		{
			Kamcord.StopRecording();

			recordingEndedAt = Time.time;
			
			Kamcord.SetVideoTitle(string.Format("TsukiTaka - Lv:{0} Score:{1}", level, score));
			Kamcord.SetDeveloperMetadata(Kamcord.MetadataType.META_STRING, "Level", level.ToString());
			Kamcord.SetDeveloperMetadata(Kamcord.MetadataType.META_NUMBER, "Score", score.ToString());
		}
	}
	/// <summary>
	/// 録画済みのビデオを表示する
	/// </summary>
	public void ShareVideo()
	{
		if(isVideoRecorded)
		{
			Kamcord.ShowView();
		}
	}
	private void showProgressBar()
	{
		// アップロード状況バーを開く
		if(videoRecordStatusDialogScreen == null)
		{
			// Created once under the ViewManager root, which also re-sorts the draw order. Further
			// upload starts reuse the open dialog.
			videoRecordStatusDialogScreen = SingletonMonoBehaviour<IxvaRio.ViewManager>.Instance.Root.AddChild(videoRecordStatusDialogPrefab);
			videoRecordStatusDialogScreen.gameObject.SetActive(true);
		}
	}
	private void closeVideoUploadProgressScreen()
	{
		if(videoRecordStatusDialogScreen != null)
		{
			// アップロード状況バー画面を閉じる
			videoRecordStatusDialogScreen.SendMessage("Remove");
			Destroy(videoRecordStatusDialogScreen.gameObject);
		}
	}
	protected override void OnAwake()
	{
		base.OnAwake();
		// The settings object must exist before Start or any caller reads it. Callbacks are hooked
		// here so none arrive before they are registered. OnAwake, since an Awake of its own would
		// hide the singleton's and leave Instance null.
		CurrentVideoSettings = new VideoSettings();
		RegisterCallbacks();
	}
	
	private void Start () 
	{
		// 録画可能かどうか取得
		int videoRecordOnOff = SingletonMonoBehaviour<PlayerSaveData>.Instance.GetData(PlayerSaveData.PlayerPrefsKey.Settings_Video_Record_OnOff, 0);
		CurrentVideoSettings.RecordFeatureAvailable = Kamcord.IsEnabled();
		// Recording is on only if the stored flag is 1 and Kamcord is enabled.
		CurrentVideoSettings.VideoRecordEnable = videoRecordOnOff == 1 && CurrentVideoSettings.RecordFeatureAvailable;
		isVideoRecorded = false;
		// Caps how long one recording can be.
		Kamcord.SetMaximumVideoLength(3600);
		Kamcord.SetShareTargets(
			Kamcord.ShareTarget.SHARE_TARGET_KAMCORD,
			Kamcord.ShareTarget.SHARE_TARGET_FACEBOOK,
			Kamcord.ShareTarget.SHARE_TARGET_TWITTER,
			Kamcord.ShareTarget.SHARE_TARGET_GOOGLE_PLUS);
	}
	
	void RegisterCallbacks()
	{
		// Register the various callbacks we want to get notifed for
		// アップロード開始
		Kamcord.videoWillBeginUploading += new Kamcord.VideoWillBeginUploading(cbVideoWillBeginUploading);
		// アップロード中
		Kamcord.videoUploadProgressed += new Kamcord.VideoUploadProgressed(cbVideoUploadProgressed);
		// アップロード完了
		Kamcord.videoFinishedUploading += new Kamcord.VideoFinishedUploading(cbVideoFinishedUploading);
	}
	protected override void OnDestroySingleton()
	{
		base.OnDestroySingleton();
		// The Kamcord events are static, so a destroyed instance would keep receiving them unless
		// unsubscribed. Removing with new delegates works because delegates compare equal by
		// target and method.
		UnregisterCallbacks();
	}
	void UnregisterCallbacks()
	{
		// アップロード開始
		Kamcord.videoWillBeginUploading -= new Kamcord.VideoWillBeginUploading(cbVideoWillBeginUploading);
		// アップロード中
		Kamcord.videoUploadProgressed -= new Kamcord.VideoUploadProgressed(cbVideoUploadProgressed);
		// アップロード完了
		Kamcord.videoFinishedUploading -= new Kamcord.VideoFinishedUploading(cbVideoFinishedUploading);
	}

	/// <summary>
	/// アップロード開始
	/// </summary>
	/// <param name="videoID">Video I.</param>
	/// <param name="url">URL.</param>
	void cbVideoWillBeginUploading(string videoID, string url)
	{
		// Progress is reset for each upload.
		UploadPercentage = 0;
		IsUploading = true;
		showProgressBar();
	}
	/// <summary>
	/// アップロード中
	/// </summary>
	/// <param name="videoID">Video I.</param>
	/// <param name="progress">Progress.</param>
	void cbVideoUploadProgressed(string videoID, float progress)
	{
		UploadPercentage = progress;
	}
	/// <summary>
	/// アップロード完了
	/// </summary>
	/// <param name="videoID">Video I.</param>
	/// <param name="success">If set to <c>true</c> success.</param>
	void cbVideoFinishedUploading(string videoID, bool success)
	{
		if(success)
		{
			// On success the value is pinned to 1.0; on failure the last reported progress is
			// kept.
			UploadPercentage = 1.0f;
		}
		IsUploading = false;
		closeVideoUploadProgressScreen();
	}
}
