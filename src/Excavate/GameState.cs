namespace Excavate
{
    /// <summary>
    /// Stage of the dig game view; blocks can be dug only in Start.
    /// </summary>
    public enum GameState
    {
        Null,
        Start,
        GameOver,
    }
}
