/*
 * Sets up the main menu on Start. It finds the spawn pivot, then reuses a Player-tagged object or
 * creates the selected player on the pivot in display mode. It also stacks the rate popup when due
 * and shows a top-right banner. Its buttons open the pre-game, config and exit screens, but only
 * while input is active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMainMenu : UIBase
{
	#region VARIABLES
	private Transform m_pivot;
	private GameObject m_instanceCharacter;
	#endregion

	#region INITIALIZATION
	protected override void Start ()
	{
		m_pivot = GameObject.FindWithTag("PointSpawnPlayer").transform;
		m_instanceCharacter = GameObject.FindWithTag("Player");
		// A Player-tagged object already in the scene is reused instead of creating another.
		if(m_instanceCharacter == null)
		{
			m_instanceCharacter = InstantiatePlayer(m_pivot).gameObject;
		}

		if(UIRatePopup.IsShowRate())
		{
			UIManager.Instance.StackUI(UIType.Rate);
		}

		AdsManager.Instance.ShowBanner(GoogleMobileAds.Api.AdPosition.TopRight);
	}
	#endregion

	#region EVENTS
	public void HordeGameButtonOnClick()
	{
		if(!inputActive)
		{
			return;
		}
		UIManager.Instance.ReplaceUI(UIType.PreGame);
	}
	public void ConfigButtonOnClick()
	{
		if(!inputActive)
		{
			return;
		}
		UIManager.Instance.StackUI(UIType.Config);
	}
	public void GooglePlayConfigButtonOnClick()
	{
		if(!Singleton<GPGSManager>.Instance.authenticated)
		{
			// When not signed in, the click only starts sign-in and ignores the result, so a later
			// click is needed to open config.
			Singleton<GPGSManager>.Instance.Authenticate((bool success) => 
			{
				
				return;
			});
		}
		else
		{
			IDictionary<string, object> dataSend = new Dictionary<string, object>();
			dataSend.Add("index", 2);
			UIManager.Instance.StackUI(UIType.Config, args:dataSend);
		}
	}
	public void ExitButtonOnClick()
	{
		OnCancel();
	}
	#endregion

	#region METHODS
	private TH.Character.Player.PlayerControl InstantiatePlayer(Transform pivot)
	{
		TH.Character.Player.PlayerControl player = PlayerFactory.CreatePlayerControlSelected();
		// The player is parented keeping world position, then local position and rotation are
		// zeroed so it sits exactly on the pivot.
		player.transform.SetParent(m_pivot, true);
		player.transform.localPosition = Vector3.zero ;
		player.transform.localRotation = Quaternion.identity ;
		player.charAnimator.SetExhibit(true);
		return player;
	}
	#endregion

	#region OVERRIDE
	public override void OnCancel ()
	{
		if(!inputActive)
		{
			return;
		}
		UIManager.Instance.StackUI(UIType.ExitGame); 
	}
	#endregion
}
