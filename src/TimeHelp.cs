using System;
using UnityEngine;

/// <summary>
/// The game's clock. Time stamps are whole seconds since 1970 (UTC). Once the game server's time is
/// synced, now is that time plus the time the game has run since; before, it is the device clock.
/// Days and dates are in local time.
/// </summary>
public class TimeHelp : Singleton<TimeHelp>
{
    /// <summary>
    /// The game server's reply to GET /time: {"timestamp": seconds since 1970}.
    /// </summary>
    [Serializable]
    public class ServerTimeInfo
    {
        public int timestamp;
    }

    private const float RetrySeconds = 10f;
    private static readonly DateTime Origin1970 = new DateTime(1970, 1, 1);

    private int _ServerTimeStamp;
    private float _SyncedRealtime;

    public bool IsServerTimeSynced { get; private set; }

    public void Init()
    {
        SyncServerTime();
    }

    /// <summary>
    /// Asks the game server for its time. A failed sync retries in the background every few
    /// seconds until one succeeds.
    /// </summary>
    public void SyncServerTime()
    {
        HttpRequestManager.Instance.Request<ServerTimeInfo>(UrlManager.ServerUrl + "/time", OnServerTime, true, false);
    }

    private void OnServerTime(ServerTimeInfo info)
    {
        if (info == null || info.timestamp <= 0)
        {
            MonoSingleton<TimerManager>.Instance.AddTimer("TimeHelp_SyncServerTime", RetrySeconds, SyncServerTime);
            return;
        }
        MonoSingleton<TimerManager>.Instance.BreakTimer("TimeHelp_SyncServerTime");
        _ServerTimeStamp = info.timestamp;
        _SyncedRealtime = Time.realtimeSinceStartup;
        IsServerTimeSynced = true;
        EventCentre.Broadcast(GameEventType.OnServerTimeSynced_NoArgs);
    }

    public static int NowTimeStampTicks
    {
        get
        {
            var help = Instance;
            if (help.IsServerTimeSynced)
            {
                return help._ServerTimeStamp + (int)(Time.realtimeSinceStartup - help._SyncedRealtime);
            }
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }

    public static DateTime NowDateTime
    {
        get { return GetDateTimeFrom1970Ticks_Local(NowTimeStampTicks); }
    }

    /// <summary>
    /// The local date and time of a time stamp in seconds.
    /// </summary>
    public static DateTime GetDateTimeFrom1970Ticks_Local(long timeStamp)
    {
        return DateTimeOffset.FromUnixTimeSeconds(timeStamp).LocalDateTime;
    }

    /// <summary>
    /// The span from 1970-01-01 to the time as given (a local time gives local days).
    /// </summary>
    public static TimeSpan GetTimeSpanFrom1970Ticks(DateTime time)
    {
        return time - Origin1970;
    }

    public static TimeSpan GetTimeSpanFrom1970Ticks()
    {
        return GetTimeSpanFrom1970Ticks(NowDateTime);
    }

    /// <summary>
    /// The local day (days since 1970) of a time stamp; null means now.
    /// </summary>
    public static int GetStampDay(int? timeStamp)
    {
        return GetTimeSpanFrom1970Ticks(GetDateTimeFrom1970Ticks_Local(timeStamp ?? NowTimeStampTicks)).Days;
    }

    /// <summary>
    /// The time stamp of a time (a UTC time as UTC, any other as local time): length 10 gives
    /// seconds, otherwise milliseconds.
    /// </summary>
    public static string GetTimeStamp(DateTime time, int length)
    {
        var offset = new DateTimeOffset(time);
        return (length == 10 ? offset.ToUnixTimeSeconds() : offset.ToUnixTimeMilliseconds()).ToString();
    }
}
