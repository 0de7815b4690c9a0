using UnityEngine;
using Logger;

/// <summary>
/// NGUIのGameObjectをくるんだモノ
/// 開閉の制御するだけ
/// </summary>
public class XIUIVisible : XIUIData
{
    public GameObject Target;
	bool acive;
	void Awake(){
		if(Target == null){
			Target = this.gameObject;
		}
		// acive defaults to false, so Target starts hidden unless IsVisible was set before Awake.
		Target.SetActive(acive);
	}
	public bool IsVisible
	{
		get
		{
			return Target.activeSelf;
		}

		set
		{
			acive = value;
			// Before Awake Target may be unset; Awake applies acive then.
			if(Target != null) Target.SetActive(value);
		}
	}
}
