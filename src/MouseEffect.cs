using UnityEngine;

/// <summary>
/// Touch effect: follows the pointer while it is held and stays a little after release, so its
/// trail can fade.
/// </summary>
public class MouseEffect
{
    private Transform _Effect;
    private float _FollowSeconds;
    private float _HideDelay;
    private bool _IsDown;
    private float _HideTimer;

    /// <param name="effect">The effect object.</param>
    /// <param name="followSeconds">Seconds the effect takes to catch up with the pointer.</param>
    /// <param name="hideDelay">Seconds the effect stays after release.</param>
    public MouseEffect(Transform effect, float followSeconds, float hideDelay)
    {
        _Effect = effect;
        _FollowSeconds = followSeconds;
        _HideDelay = hideDelay;
        _Effect.gameObject.SetActive(false);
    }

    public void MouseDown()
    {
        _IsDown = true;
        _Effect.position = PointerPosition();
        _Effect.gameObject.SetActive(true);
    }

    public void MouseUp()
    {
        if (!_IsDown)
        {
            return;
        }
        _IsDown = false;
        _HideTimer = _HideDelay;
    }

    public void Update()
    {
        if (_IsDown)
        {
            float t = _FollowSeconds <= 0 ? 1 : Mathf.Clamp(Time.deltaTime / _FollowSeconds, 0, 1);
            _Effect.position = Vector3.Lerp(_Effect.position, PointerPosition(), t);
            return;
        }
        if (_HideTimer > 0)
        {
            _HideTimer -= Time.deltaTime;
            if (_HideTimer <= 0)
            {
                _Effect.gameObject.SetActive(false);
            }
        }
    }

    private Vector3 PointerPosition()
    {
        var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        pos.z = 0;
        return pos;
    }
}
