/*
 * Pooled component whose availability starts from the serialized value, is cleared by Use and is
 * set by Reuse.
 */
using UnityEngine;

public class APool : MonoBehaviour {

    [SerializeField]
    private bool m_isAvailable;

    public bool isAvailable {
        get { return m_isAvailable; }
    }
    public virtual void Use () {
        m_isAvailable = false;
    }

    public virtual void Reuse () {
        m_isAvailable = true;
    }

}
