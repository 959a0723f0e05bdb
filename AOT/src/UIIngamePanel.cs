/*
 * Shows the player-caught indicator when the latest plca message carried an enemy and hides it
 * when that message carried null. On enable it starts hidden, before any message arrives.
 */
using UnityEngine;
using DG.Tweening;

public class UIIngamePanel : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] GameObject m_playerCaughtIndicator;
	#endregion

	#region MONOBEHAVIOUR
	void OnEnable()
	{
		Messenger.AddListener<Transform>("plca", PlayerCaughtEvent);
		PlayerCaughtEvent(null);
	}
	void OnDisable()
	{
		Messenger.RemoveListener<Transform>("plca", PlayerCaughtEvent);
	}
	#endregion

	#region METHODS
	private void PlayerCaughtEvent(Transform enemy)
	{
		if(enemy != null)
		{
			m_playerCaughtIndicator.SetActive(true);
		}
		else
		{
			m_playerCaughtIndicator.SetActive(false);
		}
	}
	#endregion
}
