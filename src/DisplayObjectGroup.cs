/*
 * Shows one named group of GameObjects and hides all other groups, chosen by a string key or an
 * enum value. The serialized _SettingsGroup list is copied lazily into _DicGroup by InitIfNeed.
 * OnValidate clears _Inited, so that inspector edits are copied on the next lookup. Display stores
 * the wanted key and applies it at once, and Update applies it every frame, also in the editor.
 * Nothing changes until the wanted key differs from the last applied one.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class DisplayObjectGroup : MonoBehaviour
{
    public string _WillDisplayNodeKey;
    private string _CurrentKey;
    public bool _Inited { get; private set; }
    /// <summary>
    /// Set only after a key has been found and applied, so it can lag behind _WillDisplayNodeKey.
    /// </summary>
    public string _CurrentShownKey { get; private set; }
    public List<ObjectGroup> _SettingsGroup = new List<ObjectGroup>();
    [SerializeField] Dictionary<string, ObjectGroup> _DicGroup = new Dictionary<string, ObjectGroup>();

    [System.Serializable]
    public class ObjectGroup
    {
        public string _Key;
        public List<GameObject> _Group = new List<GameObject>();

        public void DisplayToggle(bool visible)
        {
            // A null or empty group is a no-op.
            if (null == _Group || _Group.Count == 0)
            {
                return;
            }

            for (int i = 0, iMax = _Group.Count; i < iMax; i++)
            {
                if (_Group[i].activeSelf != visible)
                {
                    _Group[i].gameObject.SetActive(visible);
                }
            }
        }
    }

    private void OnValidate()
    {
        // Unity calls this after inspector changes; the next InitIfNeed then copies the list
        // again.
        _Inited = false;
    }

    private void Awake()
    {
        InitIfNeed();
    }

    private bool InitIfNeed()
    {
        if (_Inited == false)
        {
            lock (_DicGroup)
            {
                if (null != _SettingsGroup)
                {
                    for (int i = 0; i < _SettingsGroup.Count; i++)
                    {
                        // Entries are stored by key, so with duplicate keys the later list entry
                        // wins.
                        _DicGroup[_SettingsGroup[i]._Key] = _SettingsGroup[i];
                    }
                }
                _Inited = true;
            }
        }
        return _Inited;
    }

    public void Display(string key)
    {
        _WillDisplayNodeKey = key;
        UpdateDisplayNode();
    }

    public void Display(System.Enum e)
    {
        // Uses the enum member's name, so a value Foo.Bar looks up the group keyed "Bar".
        Display(e.ToString());
    }

    public ObjectGroup FindGroupWithKey(string key)
    {
        if (null == _DicGroup || _DicGroup.Count == 0)
        {
            return null;
        }
        if (false == _DicGroup.ContainsKey(key))
        {
            return null;
        }
        return _DicGroup[key];
    }

    private void UpdateDisplayNode()
    {
        // _CurrentKey is updated before the lookup. A key with no matching group therefore leaves
        // the current display alone and is not tried again until the key changes.
        if (_CurrentKey == _WillDisplayNodeKey) return;

        _CurrentKey = _WillDisplayNodeKey;

        if (InitIfNeed() == false) return;
        var target = FindGroupWithKey(_CurrentKey);
        if (target == null) return;

        foreach (var item in _DicGroup)
        {
            // ObjectGroup does not override Equals here, so this compares references. Only the
            // target group is shown and every other group is hidden.
            item.Value.DisplayToggle(item.Value.Equals(target));
        }
        _CurrentShownKey = _CurrentKey;
    }

    private void Update()
    {
        UpdateDisplayNode();
    }
}
