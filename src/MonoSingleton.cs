using UnityEngine;

/// <summary>
/// Singleton behaviour: the instance is the one in the scene, or a new GameObject that carries it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<T>();
                if (_Instance == null)
                {
                    var obj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(obj);
                    _Instance = obj.AddComponent<T>();
                }
            }
            return _Instance;
        }
    }
}
