// Stand-in for the in-game log viewer (Unity Logs Viewer's Reporter): a component the game opens by a gesture or a call.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    // How many circles drawn on screen open the viewer.
    public int numOfCircleToShow = 1;

    private bool _Show;

    // Opens the viewer; it stays open.
    public void doShow()
    {
        if (!_Show)
        {
            _Show = true;
            Debug.Log("[Reporter] log viewer shown");
        }
    }
}
