/// <summary>
/// Fixed integer values for ad orientation and gender, with gender None set to -1.
/// </summary>
public enum VungleAdOrientation
{
    AutoRotate = 0,
    MatchVideo = 1,
}

public enum VungleGender {
    None = -1,
    Male = 0,
    Female = 1
}
