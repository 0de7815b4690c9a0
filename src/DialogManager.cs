/*
 * ShowSelectDialog sets the message, stores the callback and shows the dialog; OnYes or OnNo hide
 * it and pass true or false to that callback.
 */
using UnityEngine;

/// <summary>
/// はい/いいえの選択ダイアログ
/// </summary>
public class DialogManager : SingletonMonoBehaviour<DialogManager>
{
	[SerializeField]
	private XIUIVisible dialog;
	[SerializeField]
	private XIUIText yesLabel;
	[SerializeField]
	private XIUIText noLabel;
	[SerializeField]
	private XIUIText titleLabel;
	[SerializeField]
	private XIUIText messageLabel;

	private System.Action<bool> onSelect;

	public void SetLabel(string yes, string no, string title)
	{
		yesLabel.Text = yes;
		noLabel.Text = no;
		titleLabel.Text = title;
	}

	public void ShowSelectDialog(string message, System.Action<bool> callback)
	{
		messageLabel.Text = message;
		// Calling again before an answer replaces the callback, so the earlier one is never
		// called.
		onSelect = callback;
		dialog.IsVisible = true;
	}

	/// <summary>
	/// はいボタン
	/// </summary>
	public void OnYes()
	{
		Select(true);
	}

	/// <summary>
	/// いいえボタン
	/// </summary>
	public void OnNo()
	{
		Select(false);
	}

	void Select(bool result)
	{
		dialog.IsVisible = false;
		// The callback is cleared before it is called, so a repeated press calls nothing, and a
		// callback that opens a new dialog keeps its own callback.
		System.Action<bool> callback = onSelect;
		onSelect = null;
		if (callback != null)
		{
			callback(result);
		}
	}
}
