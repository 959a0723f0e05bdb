/*
 * Destroys its GameObject m_timeToDestroy seconds after Start, as set in the Inspector.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
	[SerializeField] private float m_timeToDestroy;

	void Start () 
	{
		Destroy(gameObject, m_timeToDestroy );
	}
}
