/*
 * Closes the accept dialog from its button or from cancel, but only while input is active.
 */
using UnityEngine;

public class UICoinsEarned : UIAcceptGeneric
{
	public void AcceptButtonOnClick()
	{		
		if(!inputActive)
		{
			return;
		}
		UIManager.Instance.BackUI();	
	}

	public override void OnCancel()
	{
		AcceptButtonOnClick();
	}
}
