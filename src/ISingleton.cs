using UnityEngine;

/// <summary>
/// Base of the game's singleton behaviours. Instance is the scene's object of type T when there is
/// one; otherwise it is created on first use on a new object named after T, which is kept across
/// scene loads.
/// </summary>
public class ISingleton<T> : MonoBehaviour where T : ISingleton<T>
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType(typeof(T)) as T;
                if (_Instance == null)
                {
                    GameObject o = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(o);
                    _Instance = o.AddComponent<T>();
                }
            }
            return _Instance;
        }
    }
}
