/*
 * Checks whether a rewarded video is available each time it is enabled, once per enable rather
 * than continuously. Two serialized switches decide the result. It shows or hides the target
 * object, and it either restores the Graphics under it or grays them out with raycasts off so they
 * take no clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RewardedChecked : UIBehaviour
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

		if(AdsManager.Instance.IsRewardVideoAvailable())
		{
			if(m_ObjectActive)
			{
				m_Object.SetActive(true);
			}

			if(m_ColorActive)
			{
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

	protected override void OnDisable()
	{
		base.OnDisable();
	}
	#endregion
}
