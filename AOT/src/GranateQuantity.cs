/*
 * Shows the equipped grenade count as text. While enabled it listens for the grAv message. On each
 * enable, a coroutine waits frame by frame until the game rules, the player and an equipped
 * grenade all exist, then shows that grenade's stock once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.EventSystems;

public class GranateQuantity : UIBehaviour
{
	#region VARIABLES
	[SerializeField] TextMeshProUGUI m_granateQuantityText;
	#endregion

	#region INITIATILIZATION
	protected override void OnEnable()
	{
		base.OnEnable();
		Messenger.AddListener<float>("grAv", OnGranateAvailable);
		StartCoroutine(WaitUpdateGranateQuantity());
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		Messenger.RemoveListener<float>("grAv", OnGranateAvailable);
	}
	#endregion

	#region COROUTINE
	private IEnumerator WaitUpdateGranateQuantity()
	{
		// The waits run in this order because each one dereferences what the previous one waited
		// for.
		while(Singleton<AGameRules>.Instance == null)
		{
			yield return null;
		}
		while(Singleton<AGameRules>.Instance.player == null)
		{
			yield return null;
		}
		while(Singleton<AGameRules>.Instance.player.inventory.granadeEquipped == null )
		{
			yield return null;
		}
		OnGranateAvailable(Singleton<AGameRules>.Instance.player.inventory.granadeEquipped.stock);
	}
	#endregion

	#region METHODS
	private void OnGranateAvailable(float quantity)
	{
		m_granateQuantityText.text = quantity.ToString();
	}
	#endregion
}
