using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
	[SerializeField]
	private string m_tag;
	private Transform m_target;
	// Use this for initialization	
	void Start () 
	{
		// The target is found once by tag. An object tagged later is not picked up.
		m_target = GameObject.FindWithTag(m_tag).transform;
	}
	// Update is called once per frame
	void Update () 
	{
		transform.LookAt(m_target);
	}
}
