/*
 * Lists the events that can start playback; members are implicitly numbered from zero in
 * declaration order.
 */
namespace AnimationOrTween
{
	/// <summary>
	/// Possible playback triggers.
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
}
