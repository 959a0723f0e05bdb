/*
 * Hands out pooled instances of one APool prefab: GetPool returns an available instance or creates
 * one under the parent, and SetPool swaps the prefab after destroying every instance made so far.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PoolManager {

    [SerializeField]
    private APool m_prefab;

    private Transform m_parent;
    private List<APool> m_pool = new List<APool> ();

    public PoolManager (Transform parent) {
        m_parent = parent;
    }
    public virtual APool GetPool () {
        APool poolTemplate = null;

        // Scanning downward and overwriting leaves the lowest-index available item; GetPool does
        // not call Use, so it stays available until the caller does.
        for (int i = m_pool.Count - 1; i > -1; i--) {
            if (m_pool[i].isAvailable) {
                poolTemplate = m_pool[i];
            }
        }

        if (poolTemplate == null) {
            // The new instance goes under the parent passed to the constructor.
            poolTemplate = UnityEngine.Object.Instantiate (m_prefab, m_parent);
            m_pool.Add (poolTemplate);
        }

        return poolTemplate;
    }

    /// <summary>
    /// The cast throws InvalidCastException when the returned instance is not a T.
    /// </summary>
    public T GetPool<T> () where T : APool {
        return (T) GetPool ();
    }

    public void SetPool (APool bullet) {
        m_prefab = bullet;
        Clear ();
    }

    public void Clear () {
        for (int i = m_pool.Count - 1; i > -1; i--) {
            UnityEngine.Object.Destroy (m_pool[i].gameObject);
        }
        m_pool.Clear ();
    }

}
