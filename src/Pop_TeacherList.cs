/*
 * Popup with no members of its own; everything comes from PopWindowBase.
 */
using Character;
using ItemSystem;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class Pop_TeacherList : PopWindowBase
{
}
