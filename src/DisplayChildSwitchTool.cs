/*
 * Keeps at most one child of this transform active, chosen by index, and leaves children listed in
 * ignoreIndex untouched. Display stores the index and applies it at once, and Update applies it
 * again every frame. Because of ExecuteInEditMode, Update also runs in the editor, so editing
 * displayNodeIndex in the inspector takes effect there. _currentDisplayNodeIndex remembers the
 * last applied index, so children are toggled only when the index changes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DisplayChildSwitchTool : MonoBehaviour
{
    public int displayNodeIndex;

    public int[] ignoreIndex;

    /// <summary>
    /// Starts at -1 so that the first update goes ahead even when the requested index is 0.
    /// </summary>
    int _currentDisplayNodeIndex = -1;

    public bool showRandChildOnEnable;

    private void OnEnable()
    {
        if (showRandChildOnEnable)
        {
            // The integer overload excludes its maximum, so the pick lies in 0..childCount-1. With
            // no children it returns 0.
            Display(Random.Range(0, transform.childCount));
        }
    }

    public void Display(int index)
    {
        displayNodeIndex = index;
        UpdateDisplayNode();
    }

    private void UpdateDisplayNode()
    {
        if (_currentDisplayNodeIndex != displayNodeIndex)
        {
            _currentDisplayNodeIndex = displayNodeIndex;
        }
        else
        {
            return;
        }

        int iMin = 0;
        int iMax = transform.childCount;

        // Clamps to childCount rather than childCount-1. With 3 children, an index of 3 or more
        // hides every non-ignored child, and a negative index shows child 0.
        _currentDisplayNodeIndex = Mathf.Clamp(_currentDisplayNodeIndex, iMin, iMax);

        for (int i = iMin; i < iMax; i++)
        {
            if (CheckIgnore(i))
            {
                continue;
            }
            GameObject go = transform.GetChild(i).gameObject;
            var show = i == _currentDisplayNodeIndex;
            // SetActive is called only when the state actually differs.
            if (go.activeSelf != show)
            {
                go.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Linear scan of ignoreIndex; a null array means no child is ignored.
    /// </summary>
    bool CheckIgnore(int index)
    {
        if (null == ignoreIndex)
        {
            return false;
        }
        var iMax = ignoreIndex.Length;
        for (int i = 0; i < iMax; i++)
        {
            if (ignoreIndex[i] == index)
            {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        UpdateDisplayNode();
    }
}
