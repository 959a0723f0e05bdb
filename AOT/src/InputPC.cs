/*
 * Turns keyboard and mouse input into messages every frame. These are the movement axes, an aim
 * vector from the player to the floor point under the cursor, and one message each for key 1,
 * Fire1 press and release, R and G. The player is found by tag on Start.
 */
using UnityEngine;

public class InputPC : MonoBehaviour {

	[SerializeField]
	private LayerMask 	m_layerFloor;
	private Transform 	m_targetPlayer;
	
	// Use this for initialization
	void Start ()
	{
		if(m_targetPlayer == null)
		{
			m_targetPlayer 	= GameObject.FindGameObjectWithTag("Player").transform;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 inputDirection		= new Vector3 (Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		Messenger.Broadcast("di", inputDirection);
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 1000f, m_layerFloor))
		{
			Vector3 target			= hit.point - m_targetPlayer.position;
			// Zeroing y keeps the aim flat, so a floor point below the player's pivot does not
			// tilt it.
			target.y				= 0f;				
			Messenger.Broadcast("td", target);
		}
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			Messenger.Broadcast("cnw");
		}
		if(Input.GetButtonDown("Fire1"))
		{
			Messenger.Broadcast<bool>("fiIn", true);
		}
		else
		if(Input.GetButtonUp("Fire1"))
		{
			Messenger.Broadcast<bool>("fiIn", false);
		}
		if(Input.GetKeyDown(KeyCode.R))
		{
			Messenger.Broadcast("reIn");
		}
		if(Input.GetKeyDown(KeyCode.G))
		{
			Messenger.Broadcast("thGr");
		}
	}
}
