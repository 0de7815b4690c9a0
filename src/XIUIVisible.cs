using UnityEngine;
using Logger;

/// <summary>
/// NGUIのGameObjectをくるんだモノ
/// 開閉の制御するだけ
/// </summary>
public class XIUIVisible : XIUIData
{
    public GameObject Target;
	bool active;
	void Awake(){
		if(Target == null){
			Target = this.gameObject;
		}
		// active defaults to false, so Target starts hidden unless IsVisible was set before Awake.
		Target.SetActive(active);
	}
	public bool IsVisible
	{
		get
		{
			return Target.activeSelf;
		}

		set
		{
			active = value;
			// Before Awake Target may be unset; Awake applies active then.
			if(Target != null) Target.SetActive(value);
		}
	}
}
