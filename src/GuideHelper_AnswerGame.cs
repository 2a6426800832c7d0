/*
 * When the guide animation starts, scrolls the item list back to its origin before the guide
 * continues.
 */
using UnityEngine;
using UnityEngine.UI;
using GuideSystem;

public class GuideHelper_AnswerGame : MonoBehaviour
{
    public ScrollRect _ItemRect;
    public GuideDialogueAnimator _AnimPoint;

    void Start()
    {
        _AnimPoint._OnStart += () =>
        {
            _ItemRect.content.anchoredPosition = Vector3.zero;
            return true;
        };
    }
}
