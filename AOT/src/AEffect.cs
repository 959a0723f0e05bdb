/*
 * Base effect: Init moves it under the child of the given object found at m_pathParent, if both
 * are set; Play does nothing here.
 */
using UnityEngine;
public abstract class AEffect : MonoBehaviour, IEffect {

    [SerializeField]
    private string m_pathParent;

    [SerializeField]
    private bool worldPositionStays;

    public virtual void Init (GameObject go) {
        if (!string.IsNullOrEmpty (m_pathParent) && go != null) {
            transform.SetParent (go.transform.Find (m_pathParent), worldPositionStays);
        }
    }

    public virtual void Play () { }
}
