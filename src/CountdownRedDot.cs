using System;

/// <summary>
/// 倒數紅點：記錄一個到期時間(m_overTime)，伺服器時間超過它時，擁有者顯示紅點(例：抽卡機的下次免費時間)。
/// 沒有時間(Ticks 為 0)表示不倒數。
/// </summary>
public class CountdownRedDot
{
	protected DateTime m_overTime;

	public CountdownRedDot(DateTime iOverTime)
	{
		m_overTime = iOverTime;
	}

	/// <summary>
	/// 重新設定到期時間
	/// </summary>
	public void OnSetOverTime(DateTime iOverTime)
	{
		m_overTime = iOverTime;
	}

	/// <summary>
	/// 是否有到期時間
	/// </summary>
	public bool IsExistTime()
	{
		return m_overTime.Ticks > 0;
	}

	/// <summary>
	/// 到期時間是否已早於伺服器時間(已到期)
	/// </summary>
	public bool IsTimeLessThanServerTime()
	{
		return m_overTime < Singleton<TimeModule>.Ins.ServerTime;
	}
}
