/*
 * Tracks a single-finger gesture frame by frame. GestureManager's Update passes its
 * m_CurrentGesture by ref to a GestureInputMobile. That object creates a fresh GestureInfo when
 * the first touch begins, adds each move delta into _MoveDirection, records where the finger
 * lifts, and sets the gesture to null on any frame with no touch. IsMoveOverThan compares the
 * total movement against a threshold in one of four directions.
 */
using UnityEngine;

public class GestureInfo
{
    public Vector2 _TouchDownPos;
    public Vector2 _TouchUpPos;
    public Vector2 _LastFrameMovePos;
    public Vector2 _MoveDirection;

    /// <summary>
    /// The threshold's sign is ignored. For example, with _MoveDirection (30, -5) and a length of
    /// 20, Right gives 30 &gt; 20, which is true, and Bottom gives -5 &lt; -20, which is false.
    /// Center ignores movement and returns true for any nonzero length.
    /// </summary>
    public bool IsMoveOverThan(Direction4 _direction, float _moveLength)
    {
        _moveLength = Mathf.Abs(_moveLength);
        switch (_direction)
        {
            case Direction4.Top:
                return _MoveDirection.y > _moveLength;
            case Direction4.Bottom:
                return _MoveDirection.y < -_moveLength;
            case Direction4.Left:
                return _MoveDirection.x < -_moveLength;
            case Direction4.Right:
                return _MoveDirection.x > _moveLength;
            case Direction4.Center:
                return _moveLength != 0.0f;
        }
        Debug.LogError(string.Format("cannot convert move direction {0} ", _direction));
        return false;
    }
}

public class GestureManager : MonoSingleton<GestureManager>
{
    private GestureInfo m_CurrentGesture;

    public GestureInfo _CurrentGesture
    {
        get { return m_CurrentGesture; }
        private set { m_CurrentGesture = value; }
    }

    IGestureInput _GestureImplement;

    private void Awake()
    {
        _GestureImplement = new GestureInputMobile();
    }

    private void Update()
    {
        // Passing by ref lets the implementation replace or null the field directly.
        _GestureImplement.UpdateTouch(ref m_CurrentGesture);
    }
}

class GestureInputMobile : IGestureInput
{
    Touch curFrameTouch;
    public void UpdateTouch(ref GestureInfo gestInfo)
    {
        if(Input.touchCount == 0)
        {
            // Gesture data lasts only while a touch is reported. Callers must read the Ended state
            // on the frame it occurs.
            gestInfo = null;
            return;
        }
        // Only the first touch is tracked, and extra fingers are ignored.
        curFrameTouch = Input.GetTouch(0);
        switch (curFrameTouch.phase)
        {
            case TouchPhase.Began:
                gestInfo = new GestureInfo();
                gestInfo._TouchDownPos = curFrameTouch.position;
                gestInfo._LastFrameMovePos = curFrameTouch.position;
                break;
            case TouchPhase.Moved:
                // A move that arrives without a preceding Began, when the gesture is null, is
                // ignored.
                if (gestInfo != null)
                {
                    gestInfo._MoveDirection += curFrameTouch.deltaPosition;
                    gestInfo._LastFrameMovePos = curFrameTouch.deltaPosition;
                }
                break;
            case TouchPhase.Stationary:
                break;
            case TouchPhase.Ended:
                if (gestInfo != null)
                {
                    gestInfo._TouchUpPos = curFrameTouch.position;
                }
                break;
            case TouchPhase.Canceled:
                break;
            default:
                break;
        }
    }
}
