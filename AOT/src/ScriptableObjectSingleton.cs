/*
 * Gives each ScriptableObject type a lazily loaded shared asset read from Resources at "DAO/" plus
 * the type name. If no asset is found, Instance stays null and the load is tried again on the next
 * access.
 */
using UnityEngine;

public class ScriptableObjectSingleton<T> : ScriptableObject where T : ScriptableObject
{
    private static T _instance;
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)Resources.Load("DAO/" + typeof(T).Name);
            }
            return _instance;
        }
    }
}
