/*
 * Converts between DateTime values and Unix timestamps in seconds or milliseconds by counting .NET
 * ticks from the 1970 UTC epoch held in TiksUtc1970. The string overload of ToDateTime parses its
 * input and delegates to the long overload, which returns null instead of throwing on bad input.
 */
using System;
using UnityEngine;

public class DataTimeExtensionConst
{
    public const string DateTimeFormatString = "yyyy-MM-dd HH:mm:ss";
    public const string DateHmFormatString = "yyyy-MM-dd HH:mm";
    public const string DateFormatString = "yyyy-MM-dd";
    public const long TiksUtc1970 = 621355968000000000;
}


public static class DateTimeExtension
{
    /// <summary>
    /// 时间转时间戳
    /// </summary>
    /// <param name="dt">时间类型</param>
    /// <param name="millisecond">是否精确到毫秒,默认秒(10位时间戳)</param>
    /// <returns></returns>
    public static long ToTimestamp(this DateTime dt, bool millisecond = false)
    {
        // There are 10,000 ticks in a millisecond and 10,000,000 in a second. For example,
        // 1970-01-01 00:00:10 UTC is 100,000,000 ticks past the epoch, giving 10, or 10000 in
        // milliseconds. The integer division truncates, so parts smaller than the unit are
        // dropped.
        int divval = millisecond ? 10000 : 10000 * 1000;
        return (dt.ToUniversalTime().Ticks - DataTimeExtensionConst.TiksUtc1970) / divval;

    }
    /// <summary>
    /// 时间戳转DateTime
    /// </summary>
    /// <param name="timestamp">时间戳</param>
    /// <param name="localTime">是否转为本地时间,否则为格林尼治时间</param>
    /// <param name="millisecond">是否精确到毫秒,默认秒(10位时间戳)</param>
    /// <returns></returns>
    public static DateTime? ToDateTime(this long timestamp, bool localTime = false, bool millisecond = false)
    {
        try
        {
            int multval = millisecond ? 10000 : 10000 * 1000;
            // A tick count outside DateTime's range throws here and ends in the catch, which logs
            // the timestamp and returns null.
            DateTime dt = new DateTime(DataTimeExtensionConst.TiksUtc1970 + timestamp * multval, DateTimeKind.Utc);
            dt = localTime ? TimeZone.CurrentTimeZone.ToLocalTime(dt) : dt;
            return dt;
        }
        catch
        {
            Debug.LogError($"时间戳转本地时间错误:{timestamp}");
            return null;
        }

    }
    /// <summary>
    /// 时间戳转DateTime
    /// </summary>
    /// <param name="timestamp">时间戳</param>
    /// <param name="localTime">是否转为本地时间,否则为格林尼治时间</param>
    /// <param name="millisecond">精确到毫秒,默认秒(10位时间戳)</param>
    /// <returns></returns>
    public static DateTime? ToDateTime(this string timestamp, bool localTime = false, bool millisecond = false)
    {
        // Null, empty or non-numeric text fails the parse and returns null without logging.
        if (long.TryParse(timestamp, out long val))
        {
            return ToDateTime(val, localTime, millisecond);
        }

        return null;
    }

}
