/*
 * When the panel starts, it asks the promotion manager for a promotion. If one arrives, the panel
 * shows its icon, fires the show animation and keeps its link for the click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionPanel : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] Image m_iconPromotion;
	[SerializeField] Animator m_promotionPanelAnimator;
	private string m_url;
	private Coroutine m_promotionCoroutine;
	#endregion

	#region INITIALIZATION
	void Start()
	{
		m_promotionCoroutine = Singleton<CrossPromotionManager>.Instance.GetIconPromotion(this, IconPromotionCallback);
	}
	#endregion

	#region METHODS
	private void IconPromotionCallback(CrossPromotionManager.Promotion promotion)
	{
		if(promotion != null)
		{
			m_url 				= promotion.url;
			m_iconPromotion.sprite 	= promotion.icon;
			m_promotionPanelAnimator.SetTrigger("show");
		}
	}
	#endregion

	#region EVENTS
	public void DownloadPromotionOnClick()
	{
		// Until a promotion arrives the link stays unset, so clicks do nothing.
		if(!string.IsNullOrEmpty(m_url))
		Application.OpenURL(m_url);
	}
	#endregion
}
