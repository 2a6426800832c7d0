/*
 * Popup with no members of its own; all behaviour comes from PopWindowBase.
 */
using Sign;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public class Pop_UnReliable : PopWindowBase
{
}
