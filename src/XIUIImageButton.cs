/*
 * Swaps sprite names on a background and a text sprite to show normal, hover, pressed and disabled
 * states, resizing each to its pixel-perfect size after every change. Whether the button is
 * enabled is read from its collider, and setting isEnabled toggles the collider and redraws. If
 * either target is unassigned when the object is enabled, child sprites are searched by name
 * suffix.
 */
using UnityEngine;

public class XIUIImageButton : MonoBehaviour
{
    public UISprite targetBg;
    public UISprite targetText;

    public string normalBgSprite;
    public string hoverBgSprite;
    public string pressedBgSprite;
    public string disabledBgSprite;

    public string normalTextSprite;
    public string hoverTextSprite;
    public string pressedTextSprite;
    public string disabledTextSprite;

    /// <summary>
    /// Returns whether the button should be clickable
    /// </summary>
    public bool isEnabled
    {
        get
        {
            Collider c = collider;
            // With no collider the button counts as disabled and shows the disabled sprites.
            return c && c.enabled;
        }
        set
        {
            Collider c = collider;
            // Without a collider the setter does nothing.
            if (!c) return;

            if (c.enabled != value)
            {
                c.enabled = value;
                UpdateImage();
            }
        }
    }

    void OnEnable()
    {
        // The search runs when either target is missing, and each child ending in Bg or Text
        // overwrites the matching target, so the last match wins and an assigned target can be
        // replaced.
        if(targetBg == null ||targetText == null){
            // Only active sprites are found, including one on this object itself.
            UISprite[] tmpSprites = GetComponentsInChildren<UISprite>();
            if (tmpSprites != null)
            {
                for (int i = 0; i < tmpSprites.Length; i++)
                {
                    if (tmpSprites[i].name.EndsWith("Bg"))
                    {
                        targetBg = tmpSprites[i];
                    }
                    else if(tmpSprites[i].name.EndsWith("Text"))
                    {
                        targetText = tmpSprites[i];
                    }
                }
            }
        }

        UpdateImage();
    }

    void UpdateImage()
    {
        updateBackground();
        updateText();
    }

    void updateBackground()
    {
        if (targetBg != null)
        {
            if (isEnabled)
            {
                // The hover sprite shows when the camera currently highlights this object.
                targetBg.spriteName = UICamera.IsHighlighted(gameObject) ? hoverBgSprite : normalBgSprite;
            }
            else
            {
                targetBg.spriteName = disabledBgSprite;
            }
            targetBg.MakePixelPerfect();
        }
    }

    void updateText()
    {
        if (targetText != null)
        {
            if (isEnabled)
            {
                targetText.spriteName = UICamera.IsHighlighted(gameObject) ? hoverTextSprite : normalTextSprite;              
            }
            else
            {
                targetText.spriteName = disabledTextSprite;
            }
            targetText.MakePixelPerfect();
        }
    }

    void OnHover(bool isOver)
    {
        // Hover changes are ignored while disabled.
        if (isEnabled)
        {
            if (targetBg != null)
            {
                targetBg.spriteName = isOver ? hoverBgSprite : normalBgSprite;
                targetBg.MakePixelPerfect();
            }

            if (targetText != null)
            {
                targetText.spriteName = isOver ? hoverTextSprite : normalTextSprite;
                targetText.MakePixelPerfect();
            }
        }
    }

    void OnPress(bool pressed)
    {
        // Pressed sprites are applied even while disabled, and release redraws from the enabled
        // and highlight state.
        if (pressed)
        {
            if (targetBg != null)
            {
                targetBg.spriteName = pressedBgSprite;
                targetBg.MakePixelPerfect();
            }

            if (targetText != null)
            {
                targetText.spriteName = pressedTextSprite;
                targetText.MakePixelPerfect();
            }
        }
        else
        {
            UpdateImage();
        }
    }
}
