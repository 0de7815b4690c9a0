using UnityEngine;

public class XIUIFrameButton : MonoBehaviour {
    public GameObject Normal;
    public GameObject Hover;
    public GameObject Pressed;
    public GameObject Disabled;

	private GameObject[] visibleList;
	void Awake () {
		// Built once. Reassigning Normal, Hover, Pressed or Disabled later does not change
		// ChangeFrame.
		visibleList = new GameObject[]{Normal, Hover, Pressed, Disabled};
	}

	/// <summary>
	/// ボタンがクリック可であることの判定
	/// </summary>
    public bool IsEnabled
    {
        get
        {
            Collider c = collider;
            return c && c.enabled;
        }
        set
        {
            Collider c = collider;
            if (!c) return;

            if (c.enabled != value)
            {
                c.enabled = value;
                UpdateImage();
            }
        }
    }

	/// <summary>
	/// 画面有効時の更新
	/// </summary>
    void OnEnable()
    {
        UpdateImage();
    }

	/// <summary>
	/// 表示の更新
	/// </summary>
    void UpdateImage()
    {
        // Without a collider IsEnabled is false, so Disabled is shown.
        if (IsEnabled)
        {
            if (UICamera.IsHighlighted(gameObject))
            {
                ChangeFrame(Hover);
            }
            else
            {
                ChangeFrame(Normal);
            }
        }
        else
        {
            ChangeFrame(Disabled);
        }
    }

	/// <summary>
	/// ボタン上にカーソルが入っているかの判定及び処理
	/// </summary>
	/// <param name="isOver"></param>
    void OnHover(bool isOver)
    {
        if (IsEnabled)
        {
            if(isOver)
				ChangeFrame(Hover);
			else
				ChangeFrame(Normal);
        }
    }

	/// <summary>
	/// ボタン押下状態の判定
	/// </summary>
	/// <param name="pressed"></param>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
			// Shown even when disabled. Release restores the right frame through UpdateImage.
			ChangeFrame(Pressed);
        }
        else
        {
            UpdateImage();
        }
    }

	/// <summary>
	/// フレーム切替処理
	/// </summary>
	void ChangeFrame(GameObject visible_frame){
		// Exactly the given frame ends active. Passing a frame not in the list hides all of them.
		// Frames left unassigned are skipped.
		foreach(var go in visibleList){
			if(go != null) go.SetActive(go == visible_frame);
		}
	}
}
