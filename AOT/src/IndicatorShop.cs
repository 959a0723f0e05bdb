/*
 * Moves a particle indicator with a NavMeshAgent from the player toward a target. SetTarget stores
 * both transforms and starts a reposition: particles and agent stop, and after the 2 passed to
 * WaitSecondsRealTimeCoroutine the indicator jumps to the player and heads for the target again.
 */
using UnityEngine;
using UnityEngine.AI;

public class IndicatorShop : MonoBehaviour {

    [SerializeField]
    private ParticleSystem m_particleSystem;
    [SerializeField]
    private NavMeshAgent m_navMeshAgent;
    [SerializeField]
    private float m_distanceReposition = 1f;

    private Transform m_player;
    private Transform m_target;

    private bool m_isReposition;

    public void SetTarget (Transform player, Transform target) {
        m_player = player;
        m_target = target;
        RepositionIndicardor ();
    }

    private void Update () {
        // SetTarget must run before the first Update, which reads m_player; while a reposition
        // waits, the distance check is skipped so only one is pending.
        if (m_isReposition) return;

        // Once the player is more than m_distanceReposition (1 by default) away, a new trip starts
        // from the player.
        if (Vector3.Distance (transform.position, m_player.position) > m_distanceReposition) {
            RepositionIndicardor ();
        }
    }

    private void RepositionIndicardor () {
        m_isReposition = true;
        m_particleSystem.Stop ();
        m_navMeshAgent.isStopped = true;

        this.WaitSecondsRealTimeCoroutine (2, () => {

            transform.position = m_player.position;
            m_navMeshAgent.destination = m_target.position;

            m_particleSystem.Play ();
            m_navMeshAgent.isStopped = false;
            m_isReposition = false;

        });
    }
}
