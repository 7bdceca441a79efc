// Stand-in of the maker's local-notice wrapper. This device shows no notice: notices pushed to it are
// kept in memory until cancelled, and it has no standing reminders of its own to schedule.
using System;
using System.Collections.Generic;

public static class TeldatiaLocalNotification
{
	public class AlarmInfo
	{
		public DateTime alarmDate;
		public string alarmMsg;
		public bool firstLogin;
	}

	static readonly List<AlarmInfo> s_Pending = new List<AlarmInfo>();

	public static void Schdule() { }

	public static void PushNotification(AlarmInfo iAlarmInfo, DateTime iNow)
	{
		if (iAlarmInfo.alarmDate > iNow)
			s_Pending.Add(iAlarmInfo);
	}

	public static void CancelAllLocalNotifications()
	{
		s_Pending.Clear();
	}
}
