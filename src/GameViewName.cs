/// <summary>
/// The game views; each name is also the name of its prefab in the prefabs bundle.
/// </summary>
public enum GameViewName
{
    GameView_Riddle,
    GameView_Educate,
    GameView_HangUp,
    GameView_Answer,
    GameView_Excavate,
}
