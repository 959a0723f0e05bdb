/*
 * Runs the in-game screen. On focus it sets time scale to 1, shows only the input controls
 * matching the player's input type, subscribes to game messages and, a frame later, replaces an
 * equipped handgun with a better owned weapon. Start adds the tutorial panel when the tutorial is
 * not completed. Message handlers switch between the in-game and next-horde panels, or replace the
 * screen on losing or winning. Listeners are removed on losing focus or on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TH.Inventory.Weapon;
using UnityEngine;
using Character;

public class UIIngame : UIBase
{
	#region VARIABLES
	[SerializeField] GameObject 	m_TutorialPanel;
	[SerializeField] GameObject 	m_IngamePanel;
	[SerializeField] GameObject 	m_NextHordePanel;
	[SerializeField] InputBase[]    m_Inputs;

	/// <summary>
	/// Guards AddListener and RemoveListener so repeated focus changes never register handlers
	/// twice or remove ones that are absent.
	/// </summary>
	private bool m_IsAddedListener;
	#endregion

	#region MONOBEHAVIOUR
	protected override void OnDestroy()
	{
		base.OnDestroy();
		RemoveListener();
	}
	#endregion

	#region PROPERTIES
	public InputBase[] inputs
	{
		get
		{
			return m_Inputs;
		}
	}
	public InputBase inputUIActive
	{
		get
		{
			// Returns the first input whose flags include the player's input type, or null if none
			// does.
			return m_Inputs.Where(x => x.inputType.HasFlag(Singleton<PlayerDataManager>.Instance.inputType)).FirstOrDefault();
		}
	}
	#endregion

	#region FOCUS
	public override void OnFocus ()
	{
		// Set to 1 on every focus, so the game runs again after any screen that set it to zero.
		Time.timeScale = 1f;
		base.OnFocus();

		CheckInput();
		AddListener();
		StartCoroutine(WaitSendChangeWeapon());
	}

	public override void OnLoseFocus ()
	{
		base.OnLoseFocus();
		RemoveListener();
	}
	#endregion

	#region INITIALIZATION
	protected override void Start ()
	{
		if(!Singleton<PlayerDataManager>.Instance.tutorialCompleted)
		{
			Instantiate(m_TutorialPanel, transform);
		}	
	}
	#endregion

	#region COROUTINE
	private IEnumerator WaitSendChangeWeapon()
	{
		// WaitForSeconds(0) still defers the rest to a later frame, after focus handling has
		// finished.
		yield return new WaitForSeconds(0);
		CharControl player = Singleton<AGameRules>.Instance.player;
		// Only an equipped handgun triggers a swap. The first owned weapon is taken in the order
		// rifle, shotgun, submachine gun, machine gun, handgun, melee. If none of these types is
		// owned, cnw is broadcast.
		if(player.inventory.weaponEquipped.weaponType == WeaponType.Handgun)
		{
			Dictionary<WeaponType, List<AWeapon>> weapons = player.inventory.GetWeaponByType();
			if(weapons.ContainsKey(WeaponType.Rifle))
			{
				player.inventory.EquipItem(weapons[WeaponType.Rifle][0]);
			}
			else
			if(weapons.ContainsKey(WeaponType.Shotgun))
			{
				player.inventory.EquipItem(weapons[WeaponType.Shotgun][0]);
			}
			else
			if(weapons.ContainsKey(WeaponType.SubMachineGun))
			{
				player.inventory.EquipItem(weapons[WeaponType.SubMachineGun][0]);
			}
			else
			if(weapons.ContainsKey(WeaponType.MachineGun))
			{
				player.inventory.EquipItem(weapons[WeaponType.MachineGun][0]);
			}
			else
			if(weapons.ContainsKey(WeaponType.Handgun))
			{
				player.inventory.EquipItem(weapons[WeaponType.Handgun][0]);
			}
			else 
			if(weapons.ContainsKey(WeaponType.Melee))
			{
				player.inventory.EquipItem(weapons[WeaponType.Melee][0]);
			}
			else
			{
				Messenger.Broadcast("cnw");	
			}
		}
	}
	#endregion

	#region LISTENER
	private void AddListener()
	{
		if(m_IsAddedListener) return;
		m_IsAddedListener = true;
		Messenger.AddListener("sta", StartGameEvent);
		Messenger.AddListener("prLo", PreLoseEvent);
		Messenger.AddListener("win", WinEvent);
		Messenger.AddListener("neHo", OnStartNextHorde);
		Messenger.AddListener("hoFi", OnFinishedHorde);
	}
	private void RemoveListener()
	{
		if(!m_IsAddedListener) return;
		m_IsAddedListener = false;
		Messenger.RemoveListener("sta", StartGameEvent);
		Messenger.RemoveListener("prLo", PreLoseEvent);
		Messenger.RemoveListener("win", WinEvent);
		Messenger.RemoveListener("neHo", OnStartNextHorde);
		Messenger.RemoveListener("hoFi", OnFinishedHorde);
	}
	#endregion

	#region CALLBACK
	public override void OnCancel ()
	{
		if(!inputActive)
		{
			return;
		}
		Singleton<SoundManager>.Instance.PauseMusic();
		UIManager.Instance.StackUI(UIType.Pause, true);
	}
	private void StartGameEvent()
	{
		m_IngamePanel.SetActive(true);
		m_NextHordePanel.SetActive(false);
	}
	private void PreLoseEvent()
	{
		UIManager.Instance.ReplaceUI(UIType.Revive);
	}
	private void WinEvent()
	{
		UIManager.Instance.ReplaceUI(UIType.Win);
	}

	public void OnStartNextHorde()
	{
		m_IngamePanel.SetActive(true);
		m_NextHordePanel.SetActive(false);
	}

	private void OnFinishedHorde()
	{
		m_IngamePanel.SetActive(false);
		m_NextHordePanel.SetActive(true);
	}
	#endregion

	#region METHODS
	private void CheckInput()
	{
		for(int i = 0; i < m_Inputs.Length; i++)
		{
			InputBase inputBase 	= m_Inputs[i];
			// Each input object stays active only when its type flags include the player's input
			// type.
			inputBase.gameObject.SetActive(inputBase.inputType.HasFlag(Singleton<PlayerDataManager>.Instance.inputType));
		}
	}
	#endregion
}
