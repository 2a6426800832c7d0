/*
 * Popup holding one retrieve button; all behaviour comes from PopWindowBase.
 */
using Sign;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// 罢工的学生
/// </summary>
public class Pop_StudentRetrieve : PopWindowBase
{
    public UIButton _Retrieve;
}
