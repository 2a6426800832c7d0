using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension methods shared by the whole game.
/// </summary>
public static class ExtendMethod
{
    /// <summary>
    /// The text of a language ID in the current language.
    /// </summary>
    public static string ToLanguage(this string id)
    {
        return Singleton<LanguageManager>.Instance.GetText(id);
    }

    /// <summary>
    /// The English text of a language ID, for analytics names.
    /// </summary>
    public static string ToLanguageEnglish(this string id)
    {
        return Singleton<LanguageManager>.Instance.GetText(id, MultiLanguageType.English);
    }

    /// <summary>
    /// The Chinese text of a language ID, for analytics values.
    /// </summary>
    public static string ToLanguageChinese(this string id)
    {
        return Singleton<LanguageManager>.Instance.GetText(id, MultiLanguageType.Chinese);
    }

    /// <summary>
    /// The whole number a config string holds; defaultValue when it holds none.
    /// </summary>
    public static int ToInt(this string value, int defaultValue = 0)
    {
        return int.TryParse(value, out var result) ? result : defaultValue;
    }

    /// <summary>
    /// The value as a whole number string, or defaultValue when it is not a number.
    /// </summary>
    public static string Format2IntString(string value, string defaultValue)
    {
        return int.TryParse(value, out var result) ? result.ToString() : defaultValue;
    }

    public static bool IsNullOrEmpty(this string value)
    {
        return string.IsNullOrEmpty(value);
    }

    public static TValue TryGetDicValue<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key)
    {
        dic.TryGetValue(key, out var value);
        return value;
    }

    /// <summary>
    /// The value of the key; a missing one is made by create and added first.
    /// </summary>
    public static TValue TryGetDicValueAndNew<TKey, TValue>(this Dictionary<TKey, TValue> dic, TKey key, Func<TValue> create)
    {
        if (!dic.TryGetValue(key, out var value))
        {
            value = create();
            dic.Add(key, value);
        }
        return value;
    }

    /// <summary>
    /// Seconds as mm:ss.
    /// </summary>
    public static string ToMinSecond(this int seconds)
    {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// Seconds in Chinese, by the two largest units: 1天2小时, 3小时5分, 4分10秒, 8秒.
    /// </summary>
    public static string Second2String_Ch2(this int seconds)
    {
        var span = TimeSpan.FromSeconds(Math.Max(0, seconds));
        if (span.Days > 0)
        {
            return string.Format("{0}天{1}小时", span.Days, span.Hours);
        }
        if (span.Hours > 0)
        {
            return string.Format("{0}小时{1}分", span.Hours, span.Minutes);
        }
        if (span.Minutes > 0)
        {
            return string.Format("{0}分{1}秒", span.Minutes, span.Seconds);
        }
        return string.Format("{0}秒", span.Seconds);
    }

    public static string ToScientific(this string value)
    {
        return BigDecimal.ToScientific(value);
    }

    public static bool IsBiggerOrEqualThan(this string a, string b)
    {
        return BigDecimal.IsBiggerOrEqualThan(a, b);
    }

    /// <summary>
    /// Calls action for each child; the children are listed first, so action may destroy or move them.
    /// </summary>
    public static void ForeachChild(this Transform parent, Action<Transform> action)
    {
        var children = new List<Transform>();
        foreach (Transform child in parent)
        {
            children.Add(child);
        }
        children.ForEach(action);
    }

    /// <summary>
    /// A random world point inside the rect.
    /// </summary>
    public static Vector2 GetRandomWorldPoint(this RectTransform rt)
    {
        var rect = GetWorldRect(rt);
        return new Vector2(UnityEngine.Random.Range(rect.xMin, rect.xMax), UnityEngine.Random.Range(rect.yMin, rect.yMax));
    }

    public static bool Overlaps(this RectTransform a, RectTransform b)
    {
        return GetWorldRect(a).Overlaps(GetWorldRect(b));
    }

    /// <summary>
    /// A world position in the canvas's own space.
    /// </summary>
    public static Vector2 WorldToCanvas(this Canvas canvas, Vector2 worldPos)
    {
        var t = canvas.transform;
        var scale = t.lossyScale;
        return new Vector2((worldPos.x - t.position.x) / scale.x, (worldPos.y - t.position.y) / scale.y);
    }

    private static Rect GetWorldRect(RectTransform rt)
    {
        var local = rt.rect;
        var scale = rt.lossyScale;
        var pos = rt.position;
        return new Rect(pos.x + local.x * scale.x, pos.y + local.y * scale.y, local.width * scale.x, local.height * scale.y);
    }
}
