/*
 * Reflects the remote config flag for in-app purchases each time it is enabled. Two serialized
 * switches decide what happens to the target object. It can be shown or hidden, and its Graphics
 * can be restored or grayed out. Grayed-out Graphics also lose their raycast target so they ignore
 * clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class IAPChecked : UIBehaviour
{
	#region VARIABLES	
	[SerializeField] bool m_ObjectActive;
	[SerializeField] bool m_ColorActive;
	[SerializeField] GameObject m_Object;
	[SerializeField] Material m_GrayScaleMaterial;
	#endregion

	#region INITIALIZATION
	protected override void OnEnable()
	{
		base.OnEnable();
		if(Singleton<RemoteConfigManager>.Instance.GetBool("iap_enable"))
		{
			if(m_ObjectActive)
			{
				m_Object.SetActive(true);
			}

			if(m_ColorActive)
			{
				// A null material makes each Graphic fall back to its default material.
				Graphic[] graphic = m_Object.GetComponentsInChildren<Graphic>();
				for(int i = 0; i < graphic.Length; i++)
				{
					graphic[i].material = null;
					graphic[i].raycastTarget = true;
				}
			}
		}
		else
		{
			if(m_ObjectActive)
			{
				m_Object.SetActive(false);
			}

			if(m_ColorActive)
			{
				Graphic[] graphic = m_Object.GetComponentsInChildren<Graphic>();
				for(int i = 0; i < graphic.Length; i++)
				{
					graphic[i].material = m_GrayScaleMaterial;
					graphic[i].raycastTarget = false;
				}
			}
		}
	}
	#endregion
}
