/*
 * Static helpers for editor-side logging and Scene-view debug drawing. Every public method carries
 * two Conditional attributes, so calls to it, and the evaluation of their arguments, are compiled
 * out of any build that defines neither Verbose nor UNITY_EDITOR. The private Log and LogError
 * pass text to Unity's console and return early while Enable is false. The drawing helpers use
 * Debug.DrawLine, which draws only for the given duration and leaves no objects in the scene.
 */
using Excavate;
using System;
using System.Diagnostics;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using Debug = UnityEngine.Debug;


public class DebugTools
{
    /// <summary>
    /// Global switch read only by the private Log and LogError; the drawing helpers ignore it.
    /// </summary>
    public static bool Enable { get; set; } = true;
    static UnityEngine.Color defaultColor = new UnityEngine.Color(0.2f, 0.5f, 0.2f);

    static void Log(System.Object info)
    {
        Log(info, null);
    }

    /// <summary>
    /// The context object lets the console highlight that object when the entry is clicked; null
    /// gives a plain entry.
    /// </summary>
    static void Log(System.Object info, UnityEngine.Object obj)
    {
        if (false == Enable)
        {
            return;
        }
        Debug.Log(info, obj);
    }

    static void LogError(System.Object info)
    {
        if (false == Enable)
        {
            return;
        }
        Debug.LogError(info);
    }

    /// <summary>
    /// With two Conditional attributes, a call is kept when either symbol is defined.
    /// </summary>
    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogNormal(System.Object info)
    {
    }

    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogNormalFormat(params System.Object[] info)
    {
        StringBuilder sb = new StringBuilder();
        foreach (var item in info)
        {
            sb.Append(item);
            sb.Append(" ");
        }
    }
    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogWithClass<T>(System.Object info)
    {
        string.Format("[<Color=#AA7755>{0}</Color>] {1}", typeof(T).Name, info);
    }

    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogNormal(System.Object info, UnityEngine.Color _color)
    {
        // The colour is written as eight hex digits with alpha, so Color.white gives
        // "<Color=#FFFFFFFF>info</Color>", which the console shows as rich text.
        Log(string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGBA(_color), info));
    }
    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogWarning(System.Object info)
    {
    }


    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogWithError(System.Object info)
    {
        LogError(info);
    }

    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void LogWithError(System.Object info, UnityEngine.Color _color)
    {
        string.Format("<Color=#{0}>{1}</Color>", ColorUtility.ToHtmlStringRGB(_color), info);
        LogError(info);
    }


    [Conditional("Verbose"), Conditional("UNITY_EDITOR")]
    public static void DebugDrawRect2D(Rect rect, Color color, float duration = 0.1f)
    {
        // Draws the edges bottom, right, top, left at z = 0, whatever depth the rect might be
        // meant for.
        Debug.DrawLine(new Vector3(rect.xMin, rect.yMin), new Vector3(rect.xMax, rect.yMin), color, duration);
        Debug.DrawLine(new Vector3(rect.xMax, rect.yMin), new Vector3(rect.xMax, rect.yMax), color, duration);
        Debug.DrawLine(new Vector3(rect.xMax, rect.yMax), new Vector3(rect.xMin, rect.yMax), color, duration);
        Debug.DrawLine(new Vector3(rect.xMin, rect.yMax), new Vector3(rect.xMin, rect.yMin), color, duration);
    }

    [Conditional("UNITY_EDITOR")]
    public static void DebugDraw2DPoint(Vector3 worldPoint, Color color, float duration = 1)
    {
        // Approximates a circle of radius tinyR around the point with straight segments; the
        // Vector2 conversions drop the point's z.
        Vector2 lastPoint = Vector3.zero;
        Vector2 nextPoint = Vector3.zero;
        Vector2 topPoint = worldPoint;
        var tinyR = 0.1f;
        // Steps from 0 to 360 degrees inclusive in 30-degree steps, giving 13 points and so 12
        // segments, the last closing back onto the first.
        for (var angle = 0; angle <= 360; angle += 30)
        {
            // For angle 90 the point is worldPoint + (0, 0.1).
            nextPoint = topPoint + new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * tinyR;

            // The first point has no predecessor yet, so it only seeds lastPoint.
            if (angle > 0)
            {
                Debug.DrawLine(lastPoint, nextPoint, color, duration);
            }
            lastPoint = nextPoint;
        }
    }
}
