/// <summary>
/// A page inside a window, opened and closed with it.
/// </summary>
public interface ISubPage
{
    void Open();

    void Close();
}
