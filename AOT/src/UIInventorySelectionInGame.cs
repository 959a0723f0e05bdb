/*
 * Adds ammunition info and ammo buying to the inventory screen used during play. Gun details show
 * an ammo panel whose reload panel and buy button follow it, while melee and null details hide all
 * three. Buying refills the selected gun through the store. While enabled it listens for the
 * "neHo" message, and on that message it closes this UI and forwards the event to the in-game UI's
 * OnStartNextHorde.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TH.DAO;
using TMPro;
using TH.Inventory;
using TH.Inventory.Weapon;

public class UIInventorySelectionInGame : UIInventorySelection
{
    [Header("Ammun Info Panel")]
    [SerializeField] private GameObject m_infoAmmunPanel;
    [SerializeField] private GameObject m_reloadPanel;
    [SerializeField] private GameObject m_buyAmmunButton;

    [SerializeField] private TextMeshProUGUI m_maxAmmunText;
    [SerializeField] private TextMeshProUGUI m_currentAmmunText;
    [SerializeField] private TextMeshProUGUI m_priceAmmunText;
    [SerializeField] private TextMeshProUGUI m_numberAmmunText;


    public void OnFocus()
    {
        ShowWeaponsOnClick();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        if( inventory != null)
            inventory.EquipItemDefault(CharSlotType.leftHand | CharSlotType.rightHand);
        Messenger.AddListener("neHo", OnStartNextHorde);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Messenger.RemoveListener("neHo", OnStartNextHorde);
    }

    public void BuyAmmunButtonOnClick()
    {
        // The buy button is shown only when the selected gun is bought and equipped (see
        // OnGUIInfoFireArm).
        GunWeapon gunWeapon = inventory.GetItem<GunWeapon>(m_currentItemSelected);
        if( gunWeapon.IsFullAmmon())
        {
            return;
        }
        // The price is that of the gun's bullet item, not the gun itself.
        var price = ItemDataBase.Instance.GetDataById(gunWeapon.bullet.id).price;
        Store.StoreManager.Buy(price, 15000, (bool success) =>
        {
            if (success)
            {
                // On success the cartridge maximum is passed as the amount of ammo to add. A
                // failed purchase stacks the NoCoins UI only when a reward video is available.
                gunWeapon.AddFullAmmo(gunWeapon.ammoCartridgeMax);
                UpdateInfoTextWeapon(gunWeapon);
            }
            else if(AdsManager.Instance.IsRewardVideoAvailable())
            {
                UIManager.Instance.StackUI(UIType.NoCoins);
            }
        });
    }

    protected override void UpdateGUINull()
    {
        base.UpdateGUINull();
        m_infoAmmunPanel.SetActive(false);
        m_reloadPanel.SetActive(false);
        m_buyAmmunButton.SetActive(false);
    }

    protected override void OnGUIInfoFireArm(GunWeapon gun)
    {
        base.OnGUIInfoFireArm(gun);
        PlayerDataManager.ItemData itemData = PlayerDataManager.Instance.itemsData.GetData(gun.id);
        m_infoAmmunPanel.SetActive(itemData.isEquipped && itemData.isBought);
        // The reload panel and buy button copy the info panel's state, read back through
        // activeSelf, which reflects SetActive at once.
        m_reloadPanel.SetActive(m_infoAmmunPanel.activeSelf);
        m_buyAmmunButton.SetActive(m_reloadPanel.activeSelf);
        UpdateInfoTextWeapon(gun);
    }

    protected override void OnGUIInfoMelee(MeleeWeapon weapon)
    {
        base.OnGUIInfoMelee(weapon);
        m_infoAmmunPanel.SetActive(false);
        m_reloadPanel.SetActive(false);
        m_buyAmmunButton.SetActive(false);
    }

    private void UpdateInfoTextWeapon(GunWeapon gunWeapon)
    {
        var item = ItemDataBase.Instance.GetDataById(gunWeapon.bullet.id);
        m_maxAmmunText.text = "" + gunWeapon.ammoMax;
        // Shows the total carried; for example, 6 in the cartridge plus 24 in reserve gives "30".
        m_currentAmmunText.text = "" + (gunWeapon.ammoCartridge + gunWeapon.ammo);
        m_numberAmmunText.text = "" + gunWeapon.ammoCartridgeMax; 
        m_priceAmmunText.text = "" + "$" + item.price;
    }

    private void OnStartNextHorde()
    {
        // Closes this UI first, then hands the event to the Ingame UI base, cast to UIIngame.
        UIManager.Instance.BackUI();
        ((UIIngame)UIManager.Instance.GetUiBase(UIType.Ingame)).OnStartNextHorde();
    }            
}
