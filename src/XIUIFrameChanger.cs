/*
 * Cycles through the frames marked visible, showing one per wall-clock second by setting its
 * widget alpha to 1 and the others' to 0. Update polls the system clock and redraws when the
 * second changes. The name-based and clear-all setters redraw at once, while the index setter
 * waits for the next second.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// NGUI上でパラパラ漫画
/// </summary>
[ExecuteInEditMode]
public class XIUIFrameChanger : XIUIData {

	[Serializable]
	public class FrameGameObject{
		public bool IsVisible = false;
		public GameObject FrameObject = null;
	}

	[SerializeField]
	List<FrameGameObject> frameKeys;

	int nowFrameIndex = 0;
	int nowSec = 0;

	void Start () {
		UpdateVisible();
	}

	public void SetFrameVisible(int i, bool is_visible){
		frameKeys[i].IsVisible = is_visible;
	}

	public void SetFrameVisible(string key, bool is_visible){
		foreach(FrameGameObject fg in frameKeys){
			if(fg.FrameObject.name == key)
				fg.IsVisible = is_visible;
		}
		UpdateVisible();
	}

	public void SetInVisibleAll(){
		foreach(FrameGameObject fg in frameKeys){
			fg.IsVisible = false;
		}
		UpdateVisible();
	}

	void UpdateVisible(){
		List<GameObject> visible_frames = GetVisibleFrame();
		// With nothing visible, every widget is faded out and the objects' active states are left
		// as they are.
		if(visible_frames.Count <= 0){
			//全部不可視
            foreach (var frame_obj in frameKeys)
            {
                UIWidget widget = frame_obj.FrameObject.GetComponent<UIWidget>();
                if (widget != null)
                {
                    widget.alpha = 0.0f;
                }
            }
            return;
		}
		// The index is the current second modulo the visible count, so with 3 visible frames at
		// second 47 the frame at position 2 is shown.
		nowFrameIndex = nowSec % visible_frames.Count;
        foreach (var frame_obj in frameKeys)
		{
			// Frames are kept active and are hidden through alpha instead.
			if(!frame_obj.FrameObject.activeSelf){
				frame_obj.FrameObject.SetActive(true);
			}

            UIWidget widget = frame_obj.FrameObject.GetComponent<UIWidget>();
            if (widget != null)
            {
				widget.alpha = frame_obj.FrameObject == visible_frames[nowFrameIndex] ? 1.0f : 0.0f;
            }
		}
	}

	void Update(){
		if(nowSec != DateTime.Now.Second){
			nowSec = DateTime.Now.Second;
			UpdateVisible();
		}
	}

	List<GameObject> GetVisibleFrame(){
		List<GameObject> frame_objects = new List<GameObject>();
		foreach(var frame_go in frameKeys){
			if(frame_go.IsVisible){
				frame_objects.Add(frame_go.FrameObject);
			}
		}
		return frame_objects;
	}

}
