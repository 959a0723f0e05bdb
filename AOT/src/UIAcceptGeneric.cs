/*
 * Fills a generic accept dialog from the extras passed in when it gains focus. The title and the
 * description each prefer a text id, which is localized and can take parameters. Otherwise they
 * fall back to literal text, and they are hidden when neither is given. Cancel returns to the
 * previous screen.
 */
using Multilanguage.Components.UI;
using UnityEngine;
using UnityEngine.UI;

public class UIAcceptGeneric : UIBase
{
	[SerializeField] TMPStringSetting m_TitleText;
	[SerializeField] TMPStringSetting m_DescriptionText;

	public override void OnFocus ()
	{
		base.OnFocus();
		string titleId = this.GetStringExtra("title_text_id");
		string description;
		
		// The id takes priority, and literal text under title_text is read only when no id is set.
		if(string.IsNullOrEmpty(titleId))
		{
			 titleId = this.GetStringExtra("title_text");
			 if(!string.IsNullOrEmpty(titleId))
			 {
				m_TitleText.SetText(titleId);
			 }
			 else
			 {
				 m_TitleText.gameObject.SetActive(false);
			 }
			
		}
		else
		{
			m_TitleText.SetId(titleId);
			object[] parameters = this.GetObjectExtra<object[]>("title_parameters");
			if(parameters != null)
			{
				m_TitleText.SetAttribute(parameters);
			}
		}

		description = this.GetStringExtra("description_text_id");

		if(string.IsNullOrEmpty(description))
		{
			description = this.GetStringExtra("description_text");
			if(!string.IsNullOrEmpty(description))
			 {
				 m_DescriptionText.SetText(description);
			 }
			 else
			 {
				m_DescriptionText.gameObject.SetActive(false);
			 }
		}
		else
		{
			
			m_DescriptionText.SetId(description);
			object[] parameters = this.GetObjectExtra<object[]>("description_parameters");
			if(parameters != null)
			{
				m_DescriptionText.SetAttribute(parameters);
			}
		}
	}

	public override void OnCancel ()
	{
		UIManager.Instance.BackUI();
	}
}
