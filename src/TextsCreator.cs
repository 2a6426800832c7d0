/*
 * Shows pooled flying text labels: each spawns at a random point in createZone, fades in, moves to
 * a target, fades out, then runs the callback and returns to the pool.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TextsCreator : MonoBehaviour
{
    public RectTransform createZone;
    
    /// <summary>
    /// Falls back to this object's own RectTransform when no zone is assigned.
    /// </summary>
    private void Awake()
    {
        if (null == createZone)
        {
            createZone = GetComponent<RectTransform>();
        }
    }

    private void OnDestroy()
    {}

    public void Show(string newText, Vector3 moveTo, float duration, Action onComplete)
    {
        TMPro.TextMeshProUGUI item = CreateInstance(newText);
        if (null == item)
        {
            return;
        }
        
        item.gameObject.SetActive(true);
        // Completes any tween left on a reused pooled label before starting a new one.
        item.DOKill(true);
        // Starts fully transparent white so the sequence fades in from 0.
        item.color = new Color(1,1,1,0);
        item.GetComponent<RectTransform>().anchoredPosition = GetRandomPos(createZone);
        
        CreateEffectTween(item,moveTo,duration).OnComplete(() =>
        {
            onComplete?.Invoke();
            Recycle(item.gameObject);
        });
    }


    /// <summary>
    /// Fade in 0.1 s, move for duration, fade out 0.1 s: total duration + 0.2 s.
    /// </summary>
    private Tween CreateEffectTween(TMPro.TextMeshProUGUI text, Vector3 moveTo, float duration)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.Append(text.DOFade(1, 0.1f));
        sequence.Append(text.transform.DOMove(moveTo, duration));
        sequence.Append(text.DOFade(0, 0.1f));
        
        return sequence;
    }

    private TMPro.TextMeshProUGUI CreateInstance(string newText)
    {
        GameObject go = PoolManager.Instace.Spawn(PoolLoadType.Hangup_TextFly);
        if (null == go)
        {
            return null;
        }
        
        go.gameObject.SetActive(true);
        go.transform.SetParent(createZone, false);
        go.transform.localScale = Vector3.one;
        
        TMPro.TextMeshProUGUI newInstance = go.GetComponent<TMPro.TextMeshProUGUI>();
        if (newText != newInstance.text)
        {
            newInstance.text = newText;
        }
        
        return newInstance;
    }
    
    public void Recycle(GameObject go)
    {
        PoolManager.Instace.UnSpawn(PoolLoadType.Hangup_TextFly, go);
    }
    
    private Vector2 GetRandomPos(RectTransform rt)
    {
        return GetRandomPos(rt.rect);
    }
    
    /// <summary>
    /// Picks a point inside the rect's local bounds, used as anchoredPosition.
    /// </summary>
    private Vector2 GetRandomPos(Rect rect)
    {
        return new Vector2(UnityEngine.Random.Range(rect.xMin, rect.xMax), 
            UnityEngine.Random.Range(rect.yMin, rect.yMax));
    }
}
