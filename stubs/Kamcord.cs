// Stand-in for the Kamcord video-sharing SDK, which can't be had here. It keeps what it was told
// for the tests to read; ShowView after a recording begins that video's upload, and two host-side
// calls play the service's side of it: progress, then the end.
using System.Collections.Generic;

public class Kamcord
{
	public enum MetadataType { META_STRING, META_NUMBER }

	public enum ShareTarget { SHARE_TARGET_KAMCORD, SHARE_TARGET_FACEBOOK, SHARE_TARGET_TWITTER, SHARE_TARGET_GOOGLE_PLUS }

	public delegate void VideoWillBeginUploading(string videoID, string url);
	public delegate void VideoUploadProgressed(string videoID, float progress);
	public delegate void VideoFinishedUploading(string videoID, bool success);

	public static event VideoWillBeginUploading videoWillBeginUploading;
	public static event VideoUploadProgressed videoUploadProgressed;
	public static event VideoFinishedUploading videoFinishedUploading;

	/// <summary>(host) Whether the service is available on this device.</summary>
	public static bool Enabled = true;
	public static string VideoTitle;
	public static readonly Dictionary<string, KeyValuePair<MetadataType, string>> Metadata = new Dictionary<string, KeyValuePair<MetadataType, string>>();
	public static ShareTarget[] ShareTargets;
	public static uint MaximumVideoLength;

	static int videoCount;
	static bool recording;
	static string recordedVideo, uploadingVideo;

	public static bool IsEnabled() { return Enabled; }
	public static bool IsRecording() { return recording; }

	public static void StartRecording()
	{
		recording = true;
		recordedVideo = null;
	}

	public static void StopRecording()
	{
		if (!recording) return;
		recording = false;
		recordedVideo = "video" + (++videoCount);
	}

	public static void SetVideoTitle(string title) { VideoTitle = title; }

	public static void SetDeveloperMetadata(MetadataType type, string key, string value)
	{
		Metadata[key] = new KeyValuePair<MetadataType, string>(type, value);
	}

	public static void SetMaximumVideoLength(uint seconds) { MaximumVideoLength = seconds; }
	public static void SetShareTargets(params ShareTarget[] targets) { ShareTargets = targets; }

	/// <summary>The share view: after a recording it begins that video's upload.</summary>
	public static void ShowView()
	{
		if (recordedVideo == null) return;
		uploadingVideo = recordedVideo;
		if (videoWillBeginUploading != null) videoWillBeginUploading(uploadingVideo, "kamcord://" + uploadingVideo);
	}

	/// <summary>(host) The service reports the upload's progress, 0 to 1.</summary>
	public static void ReportUploadProgress(float progress)
	{
		if (uploadingVideo != null && videoUploadProgressed != null) videoUploadProgressed(uploadingVideo, progress);
	}

	/// <summary>(host) The service ends the upload.</summary>
	public static void FinishUpload(bool success)
	{
		if (uploadingVideo == null) return;
		string video = uploadingVideo;
		uploadingVideo = null;
		if (videoFinishedUploading != null) videoFinishedUploading(video, success);
	}
}
