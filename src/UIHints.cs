using System.Collections;
using UnityEngine;

/// <summary>
/// Centre-of-screen message; emoji tags such as "[Student]" show as icons. A new message replaces
/// the one showing and restarts its time.
/// </summary>
public class UIHints : MonoBehaviour
{
    public Emoji.EmojiMessage _Message;

    /// <summary>
    /// Seconds a message stays.
    /// </summary>
    public float _ShowSeconds = 2f;

    private Coroutine _Hiding;

    public void ShowText(string text)
    {
        gameObject.SetActive(true);
        _Message.gameObject.SetActive(true);
        _Message.SetMessage(text);
        if (null != _Hiding)
        {
            StopCoroutine(_Hiding);
        }
        _Hiding = StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        yield return new WaitForSeconds(_ShowSeconds);
        _Message.gameObject.SetActive(false);
    }
}
