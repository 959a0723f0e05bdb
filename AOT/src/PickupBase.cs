/*
 * Base for pickups on a required BoxCollider: each trigger entry is passed to the subclass's
 * Joined, which decides what to do.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public abstract class PickupBase : MonoBehaviour {

    [SerializeField]
    private string m_id;

    public string id {
        get { return m_id; }
    }
    protected virtual void OnTriggerEnter (Collider collider) {
        Joined (collider);
    }

    protected abstract void Joined (Collider collider);
}
