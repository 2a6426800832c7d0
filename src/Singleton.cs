/// <summary>
/// Plain singleton: the instance is created on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new T();
            }
            return _Instance;
        }
        protected set { _Instance = value; }
    }
}
