using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Typewriter effect on the Text beside it: the message appears a character at a time, then
/// onComplete fires.
/// </summary>
[RequireComponent(typeof(Text))]
public class UGUITypeWritter : MonoBehaviour
{
    /// <summary>
    /// Characters shown per second at normal speed.
    /// </summary>
    public float _CharsPerSecond = 20f;

    public UnityEvent onComplete = new UnityEvent();

    private Text _Text;
    private string _Message;
    private bool _IsPlaying;
    private float _Shown;
    private float _Accel = 1f;

    private Text Label
    {
        get
        {
            if (_Text == null)
            {
                _Text = GetComponent<Text>();
            }
            return _Text;
        }
    }

    public void SetMessage(string message)
    {
        _Message = message;
    }

    /// <summary>
    /// Types the message from the start; with no message set, the text already in the label.
    /// </summary>
    public void Play()
    {
        if (_Message == null)
        {
            _Message = Label.text;
        }
        _Shown = 0;
        _Accel = 1f;
        _IsPlaying = true;
        Label.text = "";
    }

    /// <summary>
    /// Types the rest of the message this many times faster.
    /// </summary>
    public void TextAccel(float times)
    {
        _Accel = times;
    }

    public void Clear()
    {
        _IsPlaying = false;
        _Message = null;
        Label.text = "";
    }

    void Update()
    {
        if (!_IsPlaying)
        {
            return;
        }
        _Shown += Time.deltaTime * _CharsPerSecond * _Accel;
        int count = Mathf.Min(_Message.Length, Mathf.FloorToInt(_Shown));
        Label.text = _Message.Substring(0, count);
        if (count >= _Message.Length)
        {
            _IsPlaying = false;
            onComplete.Invoke();
        }
    }
}
