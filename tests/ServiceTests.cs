/*
 * Integration tests for the game's services, built on SceneTest: save data over PlayerPrefs, the
 * singleton rule, video recording and upload, the view stack and icon ads. The helpers build a
 * scene in a fixed order: the stored flag, save data, the UI root with its ViewManager, the dialog
 * manager, the upload-dialog prefab and then the video manager. Tests then call Run so that
 * startup and deferred destruction happen before the asserts. Engine.Clear lets one test build a
 * second scene, and the dialogBox and viewRoot fields pass the objects built last to the lookup
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvaRio;
using UnityEngine;
using Xunit;
using Key = PlayerSaveData.PlayerPrefsKey;

public class ServiceTests : SceneTest
{
	/// <summary>
	/// The dialog object built by Video; Label and Text look children up under it, so Video must
	/// run before either of them.
	/// </summary>
	GameObject dialogBox;
	/// <summary>
	/// Root container from the last Views call; tests read its childen to see which views are open
	/// and in what order.
	/// </summary>
	ViewContainer viewRoot;

	/// <summary>A UI root under a ViewManager, as the scene holds it.</summary>
	ViewContainer Views()
	{
		GameObject root = Obj("UI Root");
		// The 640 set here comes back as the collider height in the force-interactive test.
		Add<UIRoot>(root, "activeHeight", 640);
		root.AddComponent<UIWidget>();
		viewRoot = root.AddComponent<ViewContainer>();
		root.SetActive(true);
		// ViewManager gets this container as its Root after the root object is active.
		Make<ViewManager>("Root", viewRoot);
		return viewRoot;
	}

	XIUIText Label(string name)
	{
		GameObject go = Child(dialogBox, name);
		// Each label is a child named after its role, with an XIUIText wrapping its UILabel, which
		// Text later reads back by name.
		return Add<XIUIText>(go, "Label", go.AddComponent<UILabel>());
	}

	/// <summary>Save data, views, the select dialog and the video manager with its upload dialog prefab.</summary>
	VideoRecordManager Video(int savedFlag)
	{
		// The flag is written before PlayerSaveData and the manager exist, so it is already stored
		// when either of them starts.
		PlayerPrefs.SetInt("Settings_Video_Record_OnOff", savedFlag);
		Make<PlayerSaveData>();
		Views();
		GameObject dialogs = Obj("Dialogs");
		dialogBox = Child(dialogs, "Dialog");
		Add<DialogManager>(dialogs, "dialog", dialogBox.AddComponent<XIUIVisible>(), "yesLabel", Label("Yes"),
			"noLabel", Label("No"), "titleLabel", Label("Title"), "messageLabel", Label("Message"));
		dialogs.SetActive(true);
		GameObject status = Child(Obj("Prefabs"), "Status");
		GameObject percent = Child(status, "Percent");
		// Prefab for the upload status dialog: a slider on the object itself and an XIUIText on
		// the Percent child, both checked after progress is reported.
		VideoRecordStatusDialog prefab = Add<VideoRecordStatusDialog>(status, "uploadProgressSlider", status.AddComponent<UISlider>(),
			"uploadProgressPercentage", Add<XIUIText>(percent, "Label", percent.AddComponent<UILabel>()));
		return Make<VideoRecordManager>("videoRecordStatusDialogPrefab", prefab);
	}

	/// <summary>
	/// Reads a dialog label straight from its UILabel by child name, so it sees exactly what
	/// DialogManager wrote.
	/// </summary>
	string Text(string label) { return dialogBox.transform.FindChild(label).GetComponent<UILabel>().text; }

	[Fact]
	public void SaveDataReadsWithDefaultsAndAForcedSaveOutlivesTheRun()
	{
		PlayerSaveData save = Make<PlayerSaveData>();
		// Keys that were never set return the given default, for int and bool alike.
		Assert.Equal(7, save.GetData(Key.PlayCount, 7));
		Assert.True(save.GetData(Key.IsReview, true));
		save.SaveData(Key.PlayCount, 3, false);
		save.SaveData(Key.Settings_Sound_BGM_Volume, 0.25f, false);
		save.SaveData(Key.IsReview, false, false);
		// A string value lands in PlayerPrefs under the key's name and is read back here without
		// GetData.
		save.SaveData(Key.PlayNum, "abc", false);
		Assert.Equal(3, save.GetData(Key.PlayCount, 0));
		Assert.Equal(0.25f, save.GetData(Key.Settings_Sound_BGM_Volume, 1f));
		Assert.False(save.GetData(Key.IsReview, true));
		Assert.Equal("abc", PlayerPrefs.GetString("PlayNum"));
		// The forced save also persists the unforced values written before it, so PlayCount and
		// PlayNum survive the Reload, while HighScore, saved unforced after it, comes back as the
		// default 0.
		save.SaveData(Key.Tutorial1, true, true);
		save.SaveData(Key.HighScore, 9, false);
		PlayerPrefs.Reload();
		Assert.True(save.GetData(Key.Tutorial1, false));
		Assert.Equal(3, save.GetData(Key.PlayCount, 0));
		Assert.Equal("abc", PlayerPrefs.GetString("PlayNum"));
		Assert.Equal(0, save.GetData(Key.HighScore, 0));
		// A double default is rejected with an exception.
		Assert.Throws<Exception>(() => save.GetData(Key.HighScore, 0.0));
	}

	[Fact]
	public void ASecondSingletonIsDestroyedAndTheFirstStaysUntilDestroyed()
	{
		FireworkManager first = Make<FireworkManager>();
		// The second instance logs at once but is destroyed only on the next frame, hence Run(1)
		// before checking it.
		FireworkManager second = Make<FireworkManager>();
		Assert.Contains("Instance of FireworkManager is exsisted!!", log.ToString());
		Assert.Same(first, FireworkManager.Instance);
		Run(1);
		Assert.False(second);
		Assert.Same(first, FireworkManager.Instance);
		UnityEngine.Object.Destroy(first.gameObject);
		Run(1);
		// Instance clears once the first object has actually been destroyed.
		Assert.Null(FireworkManager.Instance);
	}

	[Fact]
	public void VideoRecordingIsOnOnlyWithTheSavedFlagAndKamcord()
	{
		VideoRecordManager video = Video(1);
		Run(1);
		Assert.Same(video, VideoRecordManager.Instance);
		Assert.True(video.IsVideoRecordingAvailable);
		Assert.Equal(4, Kamcord.ShareTargets.Length);
		// Previewing default settings switches recording off in memory but leaves the stored flag
		// at 1; ApplyVideoSettings(true) then writes 0, which the Reload proves.
		video.VideoSettingsPreview(new VideoRecordManager.VideoSettings());
		Assert.False(video.IsVideoRecordingAvailable);
		Assert.Equal(1, PlayerPrefs.GetInt("Settings_Video_Record_OnOff"));
		video.ApplyVideoSettings(true);
		PlayerPrefs.Reload();
		Assert.Equal(0, PlayerPrefs.GetInt("Settings_Video_Record_OnOff", 1));

		// A second scene with Kamcord disabled shows that the saved flag alone does not make
		// recording available.
		Engine.Clear();
		Kamcord.Enabled = false;
		video = Video(1);
		Run(1);
		Assert.False(video.IsVideoRecordingAvailable);
	}

	[Fact]
	public void RecordingTitlesTheVideoAndShareOpensOnlyAfterARecording()
	{
		VideoRecordManager video = Video(0);
		Run(1);
		// With the saved flag at 0, StartRecording does not start a recording.
		video.StartRecording();
		Assert.False(Kamcord.IsRecording());

		Engine.Clear();
		video = Video(1);
		Run(1);
		// Sharing before any recording does not start an upload.
		video.ShareVideo();
		Assert.False(video.IsUploading);
		video.StartRecording();
		Assert.True(Kamcord.IsRecording());
		video.StopRecording(3, 1200);
		Assert.False(Kamcord.IsRecording());
		// The title is built from level and score; Level goes into metadata as a string and Score
		// as a number.
		Assert.Equal("TsukiTaka - Lv:3 Score:1200", Kamcord.VideoTitle);
		Assert.Equal(new KeyValuePair<Kamcord.MetadataType, string>(Kamcord.MetadataType.META_STRING, "3"), Kamcord.Metadata["Level"]);
		Assert.Equal(new KeyValuePair<Kamcord.MetadataType, string>(Kamcord.MetadataType.META_NUMBER, "1200"), Kamcord.Metadata["Score"]);
		video.ShareVideo();
		Assert.True(video.IsUploading);
	}

	[Fact]
	public void UploadDialogFollowsTheUploadAndAsksBeforeCancelling()
	{
		VideoRecordManager video = Video(1);
		Run(1);
		video.StartRecording();
		video.StopRecording(1, 1);
		video.ShareVideo();
		// A second ShareVideo while uploading still leaves a single status dialog.
		video.ShareVideo();
		Run(1);
		VideoRecordStatusDialog dialog = Assert.Single(viewRoot.GetComponentsInChildren<VideoRecordStatusDialog>());
		Kamcord.ReportUploadProgress(0.457f);
		Run(1);
		Assert.Equal(0.457f, dialog.GetComponent<UISlider>().value);
		// 0.457 shows as 45%, so the percentage is cut down rather than rounded to 46.
		Assert.Equal("45%", dialog.transform.FindChild("Percent").GetComponent<UILabel>().text);

		// Closing asks first: the shared dialog opens with Yes, No and the title Cancel?.
		dialog.OnCloseButton();
		Assert.True(dialogBox.activeSelf);
		Assert.Equal(new[] { "Yes", "No", "Cancel?" }, new[] { Text("Yes"), Text("No"), Text("Title") });
		// No hides the question and keeps the status dialog; Yes, further down, destroys it after
		// a frame.
		DialogManager.Instance.OnNo();
		Run(1);
		Assert.False(dialogBox.activeSelf);
		Assert.True(dialog);
		dialog.OnCloseButton();
		DialogManager.Instance.OnYes();
		Run(1);
		Assert.False(dialog);

		video.ShareVideo();
		Run(1);
		Assert.Single(viewRoot.childen);
		// A finished upload removes the dialog, sets the percentage to 1 and clears IsUploading.
		Kamcord.FinishUpload(true);
		Run(1);
		Assert.Empty(viewRoot.childen);
		Assert.Equal(1f, video.UploadPercentage);
		Assert.False(video.IsUploading);
	}

	static GameObject ViewPrefab()
	{
		GameObject view = Child(Obj("Prefabs"), "View");
		// The outer depth 5 is replaced by the view's level, while the inner 3 stays as an offset,
		// as 1000 and 1003 below show.
		Add<UIWidget>(view, "depth", 5);
		Add<UIWidget>(Child(view, "Inner"), "depth", 3);
		return view;
	}

	static int Depth(ViewContainer view) { return view.GetComponent<UIWidget>().depth; }

	[Fact]
	public void AddedViewsSortByLevelInDepthAndZ()
	{
		ViewContainer root = Views();
		GameObject prefab = ViewPrefab();
		ViewContainer a = root.AddChild(prefab);
		// AddChild also takes a widget; the object it returns carries the ViewContainer.
		ViewContainer b = root.AddChild(prefab.GetComponent<UIWidget>()).GetComponent<ViewContainer>();
		Assert.Equal(new[] { 1000, 1003, 3000 }, new[] { Depth(a), a.transform.FindChild("Inner").GetComponent<UIWidget>().depth, Depth(b) });
		// Each added view goes one level up in depth and toward the camera in z: b, at 3000, sits
		// at -0.03.
		Assert.Equal(-0.03f, b.transform.position.z, 4);
		ViewContainer a1 = a.AddChild(prefab);
		ViewContainer c = root.AddChildFromResource("TouchDisablePanel");
		// a1, added under a, takes the 2000 slot, so b moves up to 5000 and c, added after, lands
		// at -0.07.
		Assert.Equal(new[] { 1000, 2000, 5000 }, new[] { Depth(a), Depth(a1), Depth(b) });
		Assert.Equal(-0.07f, c.transform.position.z, 4);
		Assert.Same(a, a1.Parent);
		// a1 belongs to a, so the root lists only a, b and c, in the order they were added.
		Assert.Equal(new[] { a, b, c }, root.childen);
	}

	[Fact]
	public void ViewsReorderAndRemove()
	{
		ViewContainer root = Views();
		GameObject prefab = ViewPrefab();
		ViewContainer a = root.AddChild(prefab), b = root.AddChild(prefab), c = root.AddChild(prefab);
		// Back moves a view one place earlier: a, already first, stays, and c then gives [a, c,
		// b].
		a.Back();
		c.Back();
		Assert.Equal(new[] { a, c, b }, root.childen);
		// Forefront moves a to the end; Front then leaves a, already last, and moves c past b,
		// giving [b, c, a].
		a.Forefront();
		Assert.Equal(new[] { c, b, a }, root.childen);
		a.Front();
		c.Front();
		Assert.Equal(new[] { b, c, a }, root.childen);
		// Depths follow the new list order, 2000 apart.
		Assert.Equal(new[] { 1000, 3000, 5000 }, new[] { Depth(b), Depth(c), Depth(a) });
		// A removed view is destroyed on the next frame and dropped from childen.
		b.Remove();
		Run(1);
		Assert.False(b);
		Assert.Equal(new[] { c, a }, root.childen);
		root.RemoveAllChildlen();
		Run(1);
		Assert.Empty(root.childen);
		Assert.False(a);
	}

	[Fact]
	public void BackViewSitsAHundredBelowAndForceInteractiveCoversTheScreen()
	{
		GameObject prefab = ViewPrefab();
		prefab.AddComponent<UIPanel>();
		ViewContainer a = Views().AddChild(prefab);
		// a has depth 1000, so its back view's panel sits at 900, and the back view is kept out of
		// a's childen.
		ViewContainer back = a.AddBackView("TouchDisablePanel");
		Assert.Equal(900, back.GetComponent<UIPanel>().depth);
		Assert.Equal(-0.01f, back.transform.position.z, 4);
		Assert.DoesNotContain(back, a.childen);
		a.RemoveBackView();
		Run(1);
		Assert.True(a.BackViewContainer == null);
		Assert.False(back);

		Screen.width = 1280;
		Screen.height = 720;
		a.SetForceInteractive();
		// The collider covers the screen in UI units: the height 640 is the activeHeight from
		// Views, and the width is 1280 × 640 / 720 ≈ 1137.8, rounded to 1138.
		Assert.Equal(new Vector3(1138, 640, 1), a.BackViewContainer.GetComponent<BoxCollider>().size);
	}

	[Fact]
	public void IconAdsStartWithMainAndFollowPauseAndVisibility()
	{
		Make<Main>();
		Run(1);
		List<string> calls = AndroidJavaObject.Calls;
		// Main's first frame sends activateGF, initIconAd, five setIconAd and loadIconAd, which is
		// 1 + 1 + 5 + 1 = 8 calls.
		Assert.EndsWith("activateGF(com.unity3d.player.UnityPlayer.currentActivity, False, True, False)", calls[0]);
		Assert.EndsWith("initIconAd(com.unity3d.player.UnityPlayer.currentActivity)", calls[1]);
		// The fourth argument of the five setIconAd calls steps by 124 from 16 to 512, while the
		// other matched arguments stay fixed.
		Assert.Equal(new[] { "16", "140", "264", "388", "512" },
			calls.Where(c => c.Contains(".setIconAd(") && c.Contains(", 108, 108, ") && c.EndsWith(", 1016)")).Select(c => c.Split(", ")[3]));
		Assert.EndsWith("loadIconAd(com.unity3d.player.UnityPlayer.currentActivity)", calls.Last());
		Assert.Equal(8, calls.Count);
		// Pausing stops the ads; resuming activates again and then starts them.
		Engine.ApplicationPause(true);
		Assert.Contains(".stopIconAd(", calls.Last());
		Engine.ApplicationPause(false);
		Assert.Contains(".activateGF(", calls[calls.Count - 2]);
		Assert.Contains(".startIconAd(", calls.Last());

		// A manager that was never initialised makes no calls on hide or show; after Init, these
		// map to invisibleIconAd and visibleIconAd.
		GamefeatManager ads = new GamefeatManager();
		calls.Clear();
		ads.HideIconAd();
		ads.ShowIconAd();
		Assert.Empty(calls);
		ads.Init();
		calls.Clear();
		ads.HideIconAd();
		ads.ShowIconAd();
		Assert.Contains(".invisibleIconAd(", calls[0]);
		Assert.Contains(".visibleIconAd(", calls[1]);
	}
}
