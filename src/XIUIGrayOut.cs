/*
 * Darkens every child widget while GrayoutEffect is on and restores the colors when it goes off,
 * optionally turning child colliders off at the same time. Start records each widget's color with
 * alpha forced to 1. Update compares the public flag with the applied state and only touches
 * colors when the two differ.
 */
using UnityEngine;
using Logger;
using System.Collections.Generic;
/// <summary>
/// NGUIのGameObjectをくるんだモノ
/// グレーアウト表示の制御をする
/// </summary>
public class XIUIGrayOut : XIUIData
{
	float currentRate = 0.0f;
	public float GrayoutRate = 0.3f;
	/// <summary>
	/// Colors to darken from and restore to, keyed by widget; filled in Start and extended with
	/// widgets found later.
	/// </summary>
	Dictionary<UIWidget, Color> children;

	public bool GrayoutEffect = false;
	bool grayoutEffect = false;

	public bool DisableCollider = false;
	void Start(){
		this.children = new Dictionary<UIWidget, Color>();
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);
		foreach(UIWidget widget in widgets){
			if(!this.children.ContainsKey(widget)){
				Color c = widget.color;
				c.a = 1.0f;
				this.children.Add(widget, c);
			}
		}
		currentRate = GrayoutRate;
	}
    void Update()
    {

		if(GrayoutEffect && !grayoutEffect){
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);

			currentRate = GrayoutRate;
			if(this.children != null && widgets != null){
				foreach(UIWidget widget in widgets){
					if(!this.children.ContainsKey(widget)){
						// Widgets that appear after Start are recorded with their current color,
						// alpha included.
						this.children.Add(widget, widget.color);
					}
					Color c;
					if(this.children.TryGetValue(widget, out c)){
						// Scales RGB by the rate, so a stored red of 0.8 at rate 0.3 becomes 0.24.
						c.r = c.r * currentRate;
						c.g = c.g * currentRate;
						c.b = c.b * currentRate;
						// Alpha is forced to 1 here, so the widget is fully opaque while grayed
						// out.
						c.a = 1.0f;
						widget.color = c;
					}
				}
			}
			grayoutEffect = GrayoutEffect;
		}else if(!GrayoutEffect && grayoutEffect){
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);

			if(this.children != null && widgets != null){
				foreach(UIWidget widget in widgets){
					if(!this.children.ContainsKey(widget)){
						this.children.Add(widget, widget.color);
					}
					Color c;
					if(this.children.TryGetValue(widget, out c)){
						widget.color = c;
					}
				}
			}
			grayoutEffect = GrayoutEffect;
		}

		// Colliders are set on every frame while DisableCollider is on, so any change made to them
		// elsewhere is overridden.
		if(DisableCollider && grayoutEffect){
			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			if(colliders != null){
				foreach(Collider col in colliders){
					col.enabled = false;
				}
			}
		}else if(DisableCollider && !grayoutEffect){
			Collider[] colliders = GetComponentsInChildren<Collider>(true);
			if(colliders != null){
				foreach(Collider col in colliders){
					col.enabled = true;
				}
			}
		}
    }
}
