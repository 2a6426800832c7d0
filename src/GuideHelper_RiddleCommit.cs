/*
 * Blocks the riddle view from exposing while the guide point runs, then re-enables it and calls
 * Expose on completion.
 */
using UnityEngine;

public class GuideHelper_RiddleCommit : MonoBehaviour
{
    public GameView_Riddle _View;
    public GuideSystem.GuidePoint point;

    void Start()
    {
        point.onStart += () =>
        {
            _View._canExpose = false;
        };
        point.onComplete += () =>
        {
            _View._canExpose = true;
            _View.Expose();
        };
    }
}
