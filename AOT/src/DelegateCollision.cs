/*
 * Forwards each trigger-enter collider to delegateTriggerEnter, which must be assigned before any
 * trigger fires.
 */
using UnityEngine;
using System;

public class DelegateCollision : MonoBehaviour
{
    public Action<Collider> delegateTriggerEnter;
    
    void OnTriggerEnter(Collider collider)
    {
        delegateTriggerEnter.Invoke(collider);
    }
}
