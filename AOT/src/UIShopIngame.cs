/*
 * Cancel on the in-game shop returns to the previous screen.
 */
using UnityEngine;

public class UIShopIngame : UIBase
{
#region OVERRIDE METHODS
	public override void OnCancel()
	{
		UIManager.Instance.BackUI();
	}
	#endregion
}
