using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frame-by-frame sprite animation on the Image beside it.
/// </summary>
[RequireComponent(typeof(Image))]
public class UIFrame : MonoBehaviour
{
    public Sprite[] _Frames;

    /// <summary>
    /// Seconds each frame shows.
    /// </summary>
    public float perTime = 0.1f;

    private bool _IsPause;
    private float _Timer;
    private int _Index;

    public void SetPause(bool pause)
    {
        _IsPause = pause;
    }

    void Update()
    {
        if (_IsPause || _Frames == null || _Frames.Length == 0)
        {
            return;
        }
        _Timer += Time.deltaTime;
        if (_Timer < perTime)
        {
            return;
        }
        _Timer = 0;
        _Index = (_Index + 1) % _Frames.Length;
        GetComponent<Image>().sprite = _Frames[_Index];
    }
}
