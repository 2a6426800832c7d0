/// <summary>
/// Data that starts afresh every day.
/// </summary>
public interface IDaily
{
    void OnPassDay();
}
