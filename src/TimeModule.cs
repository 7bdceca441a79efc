/*
 * Keeps a fixed offset between the local clock and the server clock, so server time can be read at
 * any moment without a request. SetServerTime must be called with a server timestamp before
 * ServerTime means anything; until then the offset is zero and ServerTime equals local time. The
 * formatting helpers convert server longs through Utility.ServerLongToDateTime and fill format
 * strings taken from SettingsModule game text.
 */
using System;

public class TimeModule : DataModuleBase
{
    /// <summary>
    /// Local time minus server time; ServerTime subtracts this from DateTime.Now.
    /// </summary>
    private TimeSpan currentServerTimeGap;
    private TimeSpan lastServerTimeGap;

    public void SetServerTime(long iServerTimeLong)
    {
        DateTime _serverTime = Utility.ServerLongToDateTime(iServerTimeLong);

        // Both gaps being zero counts as "never synced". If a sync ever yields a gap of exactly
        // zero, the next call also takes this branch.
        if (lastServerTimeGap == TimeSpan.Zero && currentServerTimeGap == TimeSpan.Zero)
        {
            currentServerTimeGap = DateTime.Now - _serverTime;
            lastServerTimeGap = currentServerTimeGap;
        }
        else
        {
            currentServerTimeGap = DateTime.Now - _serverTime;
            // Drift between this sync's offset and the previous one, made positive below. For
            // example, a previous gap of 5 s and a new gap of 17 s give 12 s, which is logged as
            // an error; the new gap is kept either way.
            TimeSpan _timeSpan = currentServerTimeGap - lastServerTimeGap;

            if (_timeSpan < TimeSpan.Zero)
            {
                _timeSpan = -_timeSpan;
            }

            if (_timeSpan.TotalSeconds >= 10)
            {
                UnityEngine.Debug.LogError("時間錯誤");
            }

            lastServerTimeGap = currentServerTimeGap;
        }
    }

    public DateTime ServerTime
    {
        get { return DateTime.Now - currentServerTimeGap; }
    }

    public long LastEnergyRecoverTime
    { set; get; }

    public string GetTimeString_Timespan(long iLongTimeFromServer)
    {
        DateTime _targetTime = Utility.ServerLongToDateTime(iLongTimeFromServer);
        // The target is in the past when positive. A future target gives a negative span, which
        // falls into the first branch.
        TimeSpan _timeSpan = ServerTime - _targetTime;

        string _result = string.Empty;

        // Numbers are rounded up. For example, 90 seconds is 1.5 minutes and shows "2" plus the
        // minutes text, and 61 minutes is about 1.02 hours and shows "2" plus the hours text.
        // Anything of 30 days or more shows the fixed one-month text.
        if (_timeSpan.TotalMinutes < 1)
        {
            _result = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.online);
        }
        else if (_timeSpan.TotalMinutes < 60)
        {
            _result = Math.Ceiling(_timeSpan.TotalMinutes) + Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.before_x_minutes);
        }
        else if (_timeSpan.TotalHours < 24)
        {
            _result = Math.Ceiling(_timeSpan.TotalHours) + Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.before_x_hours);
        }
        else if (_timeSpan.TotalDays < 30)
        {
            _result = Math.Ceiling(_timeSpan.TotalDays) + Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.before_x_days);
        }
        else
        {
            _result = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.before_one_month);
        }

        return _result;
    }

    /// <summary>
    /// format (mm/dd)
    /// </summary>
    public string GetTimeString_General(long iLongTimeFromServer)
    {
        return GetTimeString_General(Utility.ServerLongToDateTime(iLongTimeFromServer));
    }

    /// <summary>
    ///  format (mm/dd)
    /// </summary>
    public string GetTimeString_General(DateTime iDateTime)
    {
        // The format string comes from game text and takes {0} month and {1} day.
        string _timeString = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.x_month_y_day);
        return string.Format(_timeString, iDateTime.Month, iDateTime.Day);
    }

    /// <summary>
    /// format (mm/dd hh:mm)
    /// </summary>
    public string GetTimeString_Detail(long iLongTimeFromServer)
    {
        DateTime _time = Utility.ServerLongToDateTime(iLongTimeFromServer);

        string _timeString = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.journal_time_format);
        // The detail format takes four arguments in this order: month, day, hour, minute.
        return string.Format(_timeString, _time.Month, _time.Day, _time.Hour, _time.Minute);
    }

    /// <summary>
    /// format (hh:mm)
    /// </summary>
    public string GetTimeString_Time(long iLongTimeFromServer)
    {
        return GetTimeString_Time(Utility.ServerLongToDateTime(iLongTimeFromServer));
    }

    /// <summary>
    /// format (hh:mm)
    /// </summary>
    public string GetTimeString_Time(DateTime iDateTime)
    {
        string _timeString = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.format_time_minus_sec);
        // The format takes hour then minute, with no seconds.
        return string.Format(_timeString, iDateTime.Hour, iDateTime.Minute);
    }
}
