/*
 * Wraps Firebase Remote Config. Start registers the default of every key set in the inspector and
 * starts a fetch. When the fetch completes, it activates the fetched values, records whether
 * activation succeeded and calls OnFecthCompleted. The getters read the current value of a key,
 * which is the registered default until fetched values are activated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Firebase.RemoteConfig;

public class RemoteConfigManager : Singleton<RemoteConfigManager>
{
    [Serializable]
    public class BoolData : RemoteData<bool> { }
    [Serializable]
    public class DoubleData : RemoteData<System.Double> { }
    [Serializable]
    public class LongData : RemoteData<long> { }
    [Serializable]
    public class StringData : RemoteData<string> { }

    /// <summary>
    /// One inspector entry pairing a remote key with its default value.
    /// </summary>
    [Serializable]
    public class RemoteData<T>
    {
        public string key;
        public T defaultValue;
    }

    [SerializeField]
    private BoolData[] m_boolRemoteData;
    [SerializeField]
    private DoubleData[] m_doubleRemoteData;
    [SerializeField]
    private LongData[] m_LongRemoteData;
    [SerializeField]
    private StringData[] m_stringRemoteData;

    /// <summary>
    /// Invoked after each fetch completes, once activation has been attempted;
    /// CrossPromotionManager subscribes here when the fetch is not yet active.
    /// </summary>
    public Action OnFecthCompleted;
    public bool IsFetchActived { get; protected set; }

    void Start()
    {
        // All four arrays share one dictionary, so the same key listed twice, even under different
        // types, makes Dictionary.Add throw.
        Dictionary<string, object> defaults = new Dictionary<string, object>();
        for (int i = 0; i < m_boolRemoteData.Length; i++)
        {
            BoolData data = m_boolRemoteData[i];
            defaults.Add(data.key, data.defaultValue);
        }

        for (int i = 0; i < m_doubleRemoteData.Length; i++)
        {
            DoubleData data = m_doubleRemoteData[i];
            defaults.Add(data.key, data.defaultValue);
        }

        for (int i = 0; i < m_LongRemoteData.Length; i++)
        {
            LongData data = m_LongRemoteData[i];
            defaults.Add(data.key, data.defaultValue);
        }

        for (int i = 0; i < m_stringRemoteData.Length; i++)
        {
            StringData data = m_stringRemoteData[i];
            defaults.Add(data.key, data.defaultValue);
        }

        FirebaseRemoteConfig.SetDefaults(defaults);

        // The TimeSpan of one day is the cache expiration passed to FetchAsync.
        FirebaseRemoteConfig.FetchAsync(new TimeSpan(1, 0, 0, 0)).ContinueWith(fetchTask =>
        {
            // Set to the result of ActivateFetched, so it can be false after a completed fetch.
            IsFetchActived = FirebaseRemoteConfig.ActivateFetched();
            if (OnFecthCompleted != null)
            {
                OnFecthCompleted();
            }

        });
    }

    /// <summary>
    /// Each getter converts the key's value to the requested type.
    /// </summary>
    public bool GetBool(string key)
    {
        return FirebaseRemoteConfig.GetValue(key).BooleanValue;
    }

    public string GetString(string key)
    {
        return FirebaseRemoteConfig.GetValue(key).StringValue;
    }

    public long GetLong(string key)
    {
        return FirebaseRemoteConfig.GetValue(key).LongValue;
    }

    public double GetDouble(string key)
    {
        return FirebaseRemoteConfig.GetValue(key).DoubleValue;
    }
}
