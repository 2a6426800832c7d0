/*
 * Drives a UI element in a straight line while spinning it, and turns it back toward the centre
 * when it leaves the area of moveRect. Init must be called first to cache the RectTransform and
 * pick a random heading. Update moves and rotates the element, and LateUpdate then runs the bounds
 * check. Physics collisions with other ReboundItems reflect the heading.
 */
using System.Collections.Generic;
using UnityEngine;
public class ReboundItem : MonoBehaviour
{
    List<ReboundItem> _CurOverlapings = new List<ReboundItem>();
    List<ReboundItem> _StillOverlapings = new List<ReboundItem>();
    /// <summary>
    /// All enabled instances share this list, and OnEnable and OnDisable keep it current;
    /// ReboundTogether scans it.
    /// </summary>
    private static List<ReboundItem> _ActiveRebounds = new List<ReboundItem>();

    public float moveSpeed;
    public float rotateBase;
    public float moveScaleFactor = 1f;

    public RectTransform moveRect;

    const float _RotateMult = 15f;

    Vector2 _CurrentDirection;

    RectTransform _Rt;
    /// <summary>
    /// Degrees added on each frame by RotateUpdate, for example rotateBase 2 gives 30.
    /// </summary>
    float _RotateAngleSpeed => rotateBase * _RotateMult;
    Vector3 _Velocity;
    Vector3 _RotateAngle;

    bool _CurFrameOutboundFlag;
    
    /// <summary>
    /// This must run before the first LateUpdate, because OutBoundCheck reads _Rt; until it runs,
    /// _CurrentDirection is zero and the item stays still.
    /// </summary>
    public void Init()
    {
        _Rt = GetComponent<RectTransform>();
        GetRandDirection();
    }

    private void OnEnable()
    {
        _ActiveRebounds.Add(this);
    }

    private void OnDisable()
    {
        _ActiveRebounds.Remove(this);
    }

    void GetRandDirection()
    {
        // Both components lie in [0,1], so the starting heading points right, up or both.
        _CurrentDirection = new Vector2(Random.Range(0f, 1f), Random.Range(0f, 1f)).normalized;
    }

    void Update()
    {
        MoveUpdate();
        RotateUpdate();
    }

    private void LateUpdate()
    {
        OutBoundCheck();
    }

    void MoveUpdate()
    {
        _Velocity = _CurrentDirection * moveSpeed * moveScaleFactor;
        // The position step scales with deltaTime, but the rotation in RotateUpdate does not.
        transform.position += _Velocity * Time.deltaTime;
    }

    void RotateUpdate()
    {
        _RotateAngle = Vector3.forward * _RotateAngleSpeed * moveScaleFactor;
        transform.Rotate(_RotateAngle); 
    }

    /// <summary>
    /// _StillOverlapings remembers the items that are still overlapping, so a pair turns only when
    /// an overlap begins; the loop stops at the first new overlap.
    /// </summary>
    [System.Obsolete("尽量用Col2d去检测")]
    void ReboundTogether()
    {
        _CurOverlapings.Clear();
        ReboundItem tempRis = null;
        for (int i = 0, count = _ActiveRebounds.Count; i < count; i++)
        {
            tempRis = _ActiveRebounds[i];
            if (null != tempRis)
            {
                if (_Rt.Overlaps(tempRis._Rt))
                {
                    _CurOverlapings.Add(tempRis);
                    if (!_StillOverlapings.Contains(tempRis))
                    {
                        _StillOverlapings.Add(tempRis);
                        var dir = _Rt.position - tempRis._Rt.position;
                        _CurrentDirection = (-dir).normalized;
                        break;
                    }
                }
            }
        }

        _StillOverlapings.RemoveAll(x => !_CurOverlapings.Contains(x));
    }

    //超出范围还原回来
    void OutBoundCheck()
    {
        Vector2 anchor = moveRect.anchoredPosition;
        Vector2 sizeDelta = moveRect.sizeDelta;
        var oriDir = _CurrentDirection;
        _CurFrameOutboundFlag = false;
        // Each axis is corrected on its own and the vector is not normalized again, so a heading
        // of (0.6, 0.8) past the right edge becomes (-1, 0.8).
        if(_Rt.anchoredPosition.x > anchor.x + sizeDelta.x / 2f)
        {
            _CurrentDirection.x = -1f;
            _CurFrameOutboundFlag = true;
        }
        if(_Rt.anchoredPosition.x < anchor.x - sizeDelta.x / 2f)
        {
            _CurrentDirection.x = 1f;
            _CurFrameOutboundFlag = true;
        }
        if(_Rt.anchoredPosition.y > anchor.y + sizeDelta.y/2f)
        {
            _CurrentDirection.y = -1f;
            _CurFrameOutboundFlag = true;
        }
        if(_Rt.anchoredPosition.y < anchor.y - sizeDelta.y/2f)
        {
            _CurrentDirection.y = 1f;
            _CurFrameOutboundFlag = true;
        }

        // Only this bounds correction calls OnDirectionChanged; collision reflections do not.
        if(oriDir != _CurrentDirection)
        {
            OnDirectionChanged();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        var friend = other.transform.GetComponent<ReboundItem>();
        if (null != friend)
        {
            // Only the normal of the first contact is used, and the reflected heading is
            // normalized so the speed stays moveSpeed times moveScaleFactor.
            var contact = other.GetContact(0);
            _CurrentDirection = Vector3.Reflect(_CurrentDirection, contact.normal).normalized;
        }
    }

    void OnDirectionChanged()
    {
    }
}
