using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the shared UI materials once, so every image greyed out uses the same material.
/// </summary>
public class MaterialManager : Singleton<MaterialManager>
{
    private readonly Dictionary<MaterialType, Material> _Materials = new Dictionary<MaterialType, Material>();

    public void Init()
    {
        foreach (MaterialType type in Enum.GetValues(typeof(MaterialType)))
        {
            _Materials[type] = Resources.Load<Material>("Materials/" + type);
        }
    }

    public Material GetMaterial(MaterialType type)
    {
        _Materials.TryGetValue(type, out var material);
        return material;
    }
}
