/*
 * Keeps one option active among its siblings. Activating an option disables each other active
 * UIItemOption found under the same parent, including deeper descendants.
 */
using UnityEngine;

public class UIItemOption : MonoBehaviour
{
	#region VARIABLES
	[SerializeField] bool m_isActive;
	[SerializeField] GameObject m_objActive;
	[SerializeField] GameObject m_objDisable;
	#endregion

	#region PROPERTIES
	public bool isActive 
	{ 
		get 
		{ 
			return m_isActive;
		}
		set
		{
			if(value)
			{
				ActiveItem();
			}
			else
			{
				DisableItem();
			}
		}
	}
	#endregion

	#region METHODS
	public void ActiveItem()
	{
		m_isActive 		= true;
		m_objActive.SetActive(true);
		// This option is in the returned array too, hence the Equals check below.
		UIItemOption[] items 	= transform.parent.GetComponentsInChildren<UIItemOption>();
		for(int i = 0; i < items.Length; i++)
		{
			if(!items[i].Equals(this))
			{
				items[i].DisableItem();
			}
		}
	}
	public void DisableItem()
	{
		m_objActive.SetActive(false);
		m_isActive = false;
	}
	#endregion
}
