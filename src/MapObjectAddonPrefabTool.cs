using Excavate;
using UnityEditor;
using UnityEngine;

/// <summary>
/// Editor-only placeholder type with no members.
/// </summary>
public class MapObjectAddonPrefabTool { }
