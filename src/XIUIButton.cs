/*
 * Swaps between a normal and a pressed sprite and recolors an optional label as the button is
 * pressed and released, and enabling the object resets it to the normal look. Any reference left
 * unassigned is skipped.
 */
using UnityEngine;

public class XIUIButton : MonoBehaviour {
    public UISprite Normal;
    public UISprite Pressed;
    public UILabel TextTarget;

    public Color NormalColor;
    public Color PressedColor;

    /// <summary>
    /// 正常
    /// </summary>
    void OnEnable()
    {
        if(Normal != null)Normal.enabled = true;
        if(Pressed != null)Pressed.enabled = false;
        if (TextTarget != null) TextTarget.color = NormalColor;
    }

    /// <summary>
    /// 押下中
    /// </summary>
    /// <param name="pressed"></param>
    void OnPress(bool pressed)
    {
        // Release restores exactly the state that OnEnable sets.
        if (pressed)
        {
            if (Normal != null) Normal.enabled = false;
            if (Pressed != null) Pressed.enabled = true;
            if (TextTarget != null) TextTarget.color = PressedColor;
        }
        else
        {
            if (Normal != null) Normal.enabled = true;
            if (Pressed != null) Pressed.enabled = false;
            if (TextTarget != null) TextTarget.color = NormalColor;
        }
    }
}
