using System;

/// <summary>
/// 期限までの残り時間
/// </summary>
public class LimitTime
{
	public event Action DataUpdate;

	DateTime endTime;

	/// <summary>
	/// 期限。変更するとDataUpdateが呼ばれる
	/// </summary>
	public DateTime EndTime
	{
		get
		{
			return endTime;
		}
		set
		{
			endTime = value;
			if (DataUpdate != null) DataUpdate();
		}
	}

	public bool IsActive
	{
		get
		{
			return DateTime.Now < endTime;
		}
	}

	/// <summary>
	/// The time left as 00:00:00, zero once the end has passed.
	/// </summary>
	public override string ToString()
	{
		TimeSpan remain = IsActive ? endTime - DateTime.Now : TimeSpan.Zero;
		return string.Format("{0:00}:{1:00}:{2:00}", (int)remain.TotalHours, remain.Minutes, remain.Seconds);
	}
}
