using UnityEngine;
using System;

/// <summary>
/// NGUIデフォで入ってるUILabelの文字列がTime.time以下に駆動して見栄え悪いので、差し替え用
/// </summary>
public class XIUIRemainTime : XIUIData {

    public Action OnEndTimeTrigger;
    bool endTimeTriggerFlag = false;

    public event Action OnEndTime;

    public UILabel Target;

    bool is_active = false;
    LimitTime remainTime;
    public LimitTime RemainTime
    {
        // Lazily creates a LimitTime. is_active turns true only after its DataUpdate fires.
        get
        {
            if (remainTime == null) 
            {
                endTimeTriggerFlag = true;
                remainTime = new LimitTime();
                remainTime.DataUpdate += () => {
                    is_active = true;
                };
            }
            return remainTime;
        }
        set
        {
            endTimeTriggerFlag = true;
            this.remainTime = value;
            this.remainTime.DataUpdate += () => {
					is_active = true;
                };
        }
    }

	void Awake(){
		if(Target == null){
			Target = GetComponent<UILabel>();
			if(Target == null){
				throw new Exception("NGUI'S UILabel was not found");
			}
		}
	}

    void Update()
    {
        // is_active is set only by a remainTime handler, so remainTime is non-null here.
        // OnEndTime fires every frame while ended, while OnEndTimeTrigger fires once per
        // RemainTime assignment or creation.
        if (is_active && !remainTime.IsActive)
        {
            if (OnEndTime != null) OnEndTime();
            if (endTimeTriggerFlag)
            {
                endTimeTriggerFlag = false;
                if(OnEndTimeTrigger != null)OnEndTimeTrigger();
            }
        }
        if (remainTime != null && Target != null)
        {
            Target.text = remainTime.ToString();
        }
    }
}
