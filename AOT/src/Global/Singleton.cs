using UnityEngine;

/// <summary>
/// One live instance per type, set in Awake; Instance looks one up in the scene until then.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T _Instance;

    public static T Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<T>();
            }
            return _Instance;
        }
    }

    protected virtual void Awake()
    {
        _Instance = this as T;
    }

    protected virtual void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }
}
