/*
 * Listens for the "re" message from Awake until OnDestroy and, when it arrives, spawns the
 * resurrection effect 0.01 units above this object with the prefab's rotation.
 */
using UnityEngine;
public class PlayerEffect : MonoBehaviour {
    [SerializeField]
    private GameObject m_resurrectionEffect;

    private void Awake () {
        Messenger.AddListener ("re", RevivePlayerEvent);
    }

    private void OnDestroy () {
        Messenger.RemoveListener ("re", RevivePlayerEvent);
    }

    private void RevivePlayerEvent () {
        if (m_resurrectionEffect != null) {
            GameObject go = GameObject.Instantiate (m_resurrectionEffect, transform.position + Vector3.up * 0.01f, m_resurrectionEffect.transform.rotation);
            // Parented with its world pose kept, so it follows the player.
            go.transform.SetParent (transform, true);
        }
    }
}
