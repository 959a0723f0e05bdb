using TH.Inventory.Weapon;
using UnityEngine;

/// <summary>
/// An input panel of the in-game screen, shown for the schemes in its flags.
/// </summary>
public class InputBase : MonoBehaviour
{
    [SerializeField]
    private eInputType m_inputType;

    [SerializeField]
    private GameObject m_rechangeButton;

    public eInputType inputType { get { return m_inputType; } }

    /// <summary>
    /// The reload button shows only while the player's equipped gun has room in its cartridge.
    /// </summary>
    public void ForceUpdateRechangeButton()
    {
        GunWeapon gun = Singleton<AGameRules>.Instance.player.inventory.weaponEquipped as GunWeapon;
        m_rechangeButton.SetActive(gun != null && gun.ammoCartridge < gun.ammoCartridgeMax);
    }
}
