/*
 * Shows upload progress from the video record manager and lets the user cancel the share after
 * confirming it in a dialog.
 */
using UnityEngine;

public class VideoRecordStatusDialog : MonoBehaviour {
    [SerializeField]
    private UISlider uploadProgressSlider;
    [SerializeField]
    private XIUIText uploadProgressPercentage;

	// Use this for initialization
	void Start () {

    }

    /// <summary>
    /// Runs on every GUI event, so the slider and percent text follow the manager's upload value;
    /// the int cast truncates, so 0.456 shows as 45%.
    /// </summary>
    private void OnGUI()
    {
        uploadProgressSlider.value = VideoRecordManager.Instance.UploadPercentage;
        uploadProgressPercentage.Text = (int)(VideoRecordManager.Instance.UploadPercentage * 100) + "%";
    }

    public void OnCloseButton()
    {
		DialogManager.Instance.SetLabel ("Yes", "No", "Cancel?");
		// The share is cancelled only when the user picks the affirmative choice.
		DialogManager.Instance.ShowSelectDialog("キャンセルをしますか？", delegate (bool result) {
			if(result)
			{
		        VideoRecordManager.Instance.CancelVideoShare();
			}
		});
    }
}
