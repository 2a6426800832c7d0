using Excavate;
using UnityEngine;

/// <summary>
/// Declares an empty class with no members; nothing in it runs.
/// </summary>
public class MapObjectAddonPrefabTool { }
