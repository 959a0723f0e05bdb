/*
 * Runs the between-hordes panel. From Awake to OnDestroy it tracks store enter and exit messages.
 * While the player is at a store, it shows a shop button and hides the floating shop indicator.
 * Each enable creates the indicator when a next shop exists, starts a notification that repeats
 * every 20 seconds, and exits any shop still entered. Each disable destroys the indicator and
 * stops the notification.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWaitNextHordePanel : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] GameObject m_buttonShowShop;
	[SerializeField] IndicatorShop m_indicatorShop;
	[SerializeField] UINotification m_UiNotification;
	private IndicatorShop m_instanceIndicatorShop;
	private Coroutine m_showTraiInfo;
	private EnveriomentShop m_enveriomentShop;
	#endregion

	#region MONOBEHAVIOUR
	void Awake()
	{
		// These are registered in Awake rather than OnEnable, so store events still arrive while
		// the panel is disabled.
		Messenger.AddListener<EnveriomentShop>("stEn", StoreEnterEvent);
		Messenger.AddListener<EnveriomentShop>("stEx", StoreExitEvent);
		m_buttonShowShop.SetActive(false);		
	}

	void OnDestroy()
	{
		Messenger.RemoveListener<EnveriomentShop>("stEn", StoreEnterEvent);
		Messenger.RemoveListener<EnveriomentShop>("stEx", StoreExitEvent);
	}

	void OnEnable()
	{
		InstantiateIndicator();
		if(gameObject.activeSelf)
		{
			m_showTraiInfo = StartCoroutine(ShowTrailInfo());
		}		

		// The held store reference survives a disable, so re-enabling exits that shop.
		if(m_enveriomentShop != null)
		{
			m_enveriomentShop.ExitShop();
		}
	}

	void OnDisable()
	{
		DestroyIndicator();
		StopCoroutine(m_showTraiInfo);
	}
	#endregion	

	#region CALLBACK
	private void StoreEnterEvent(EnveriomentShop enveriomentShop)
	{
		m_enveriomentShop = enveriomentShop;
		m_buttonShowShop.SetActive(true);
		if(m_instanceIndicatorShop != null)
		{
			m_instanceIndicatorShop.gameObject.SetActive(false);
		}
	}

	private void StoreExitEvent(EnveriomentShop enveriomentShop)
	{
		m_enveriomentShop = null;
		m_buttonShowShop.SetActive(false);
		if(m_instanceIndicatorShop != null)
		{
			m_instanceIndicatorShop.gameObject.SetActive(true);
		}
	}
	#endregion

	#region EVENTS
	public void ShowShopOnClick()
	{
		if(m_enveriomentShop != null)
		{
			m_enveriomentShop.EnterShop();
		}
		UIManager.Instance.StackUI(UIType.EnveriomentShop, true);
	}
	#endregion

	#region METHODS
	private void InstantiateIndicator()
	{
		GameObject player = Singleton<AGameRules>.Instance.player.gameObject;
		// An indicator already in the scene is reused. A new one is created and aimed from the
		// player to the next shop only when none exists and a next shop is set.
		m_instanceIndicatorShop = GameObject.FindObjectOfType<IndicatorShop>();
		if(Singleton<AGameRules>.Instance.nextEnveriomentShop != null)
		{
			if(m_instanceIndicatorShop == null)
			{
				m_instanceIndicatorShop = GameObject.Instantiate(m_indicatorShop);
				m_instanceIndicatorShop.SetTarget(player.transform, Singleton<AGameRules>.Instance.nextEnveriomentShop.transform);
			}
		}
	}

	private void DestroyIndicator()
	{
		if(m_instanceIndicatorShop != null)
		{
			Destroy(m_instanceIndicatorShop.gameObject);	
		}
	}
	#endregion

	#region COROUTINE
	private IEnumerator ShowTrailInfo()
	{
		while(true)	
		{
			UIBase panel = GetComponentInParent<UIBase>();
			UINotification notification = Instantiate(m_UiNotification, panel.transform);
			notification.Notify(Multilanguage.LanguageManager.GetText("global_fallowtrailinfo_lbl"), 3, panel);
			// Each loop creates a fresh notification under the nearest parent UIBase, until
			// OnDisable stops the coroutine.
			yield return new WaitForSeconds(20);
		}
	}	
	#endregion
}
