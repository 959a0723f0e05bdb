/*
 * Drives an inventory screen with weapon, defense and extra tabs. Clicking a weapon previews it on
 * the character, and the option buttons buy, equip or unequip it. Every tab switch goes through
 * PrepareChangeTab, which clears the list, the selection, any preview item and the equipped weapon
 * before the tab sets itself up. A weapon not in the CharInventory is previewed as a temporary
 * item held in m_itemTemp, while one already there is equipped from the inventory.
 * m_currentItemSelected and m_inventoryType are the state shared by the click handlers, and
 * purchases go through StoreManager with the result handled in a callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TH.DAO;
using TMPro;
using TH.Inventory;
using TH.Inventory.Weapon;
using Store;

public class UIInventorySelection : UIBehaviour
{
    private ItemDataBase m_itemDataBase;

    [Header("Option Inventory")]
    [SerializeField] protected UIItemOption m_weaponButton;
    [SerializeField] protected UIItemOption m_defenseButton;
    [SerializeField] protected UIItemOption m_extraButton;

    [SerializeField] protected UIItemInventoryButton m_buttonBase;
    [SerializeField] protected Transform m_content;

    [Header("Weight Panel")]
    [SerializeField] protected TextMeshProUGUI m_currentWeightText;
    [SerializeField] protected TextMeshProUGUI m_maxWeightText;

    [Header("Buttons")]
    [SerializeField] protected GameObject m_selectButton;
    [SerializeField] protected GameObject m_unselectButton;
    [SerializeField] protected GameObject m_buyButton;

    [Header("Other Texts")]
    [SerializeField] protected TextMeshProUGUI[] m_priceText;
    [SerializeField] protected GameObject m_optionsSelect;

    [SerializeField] protected UIUpdateItemControl m_uiUpdateItemControl;
    [SerializeField] private TextMeshProUGUI m_nameWeapontext;
    [SerializeField] private UINotification m_UiNotification;

    private CharInventory m_inventory;
    private UIBase m_uiBase;

    protected InventoryType m_inventoryType;

    /// <summary>
    /// -1 means nothing is selected; it is reset on each tab change.
    /// </summary>
    protected int m_currentItemSelected = -1;

    /// <summary>
    /// Preview item created for a weapon the inventory doesn't hold; RemoveItemTemp unequips and
    /// destroys it.
    /// </summary>
    private Item m_itemTemp;

    protected List<UIItemInventoryButton> m_itemButtons = new List<UIItemInventoryButton>();

    protected enum InventoryType
    {
        Weapon,
        Defense,
        Extra
    }

    /// <summary>
    /// Caches ItemDataBase.Instance on first access.
    /// </summary>
    private ItemDataBase itemDataBase
    {
        get {
            if (m_itemDataBase == null)
            {
                m_itemDataBase = ItemDataBase.Instance;
            }
            return m_itemDataBase;
        }
    }

    /// <summary>
    /// Found on first access. Unity's overloaded == also treats a destroyed CharInventory as null,
    /// so a new search runs then. FindObjectOfType returns null when no CharInventory exists, which
    /// OnDisable checks for.
    /// </summary>
    protected CharInventory inventory
    {
        get
        {
            if (m_inventory == null)
            {
                m_inventory = FindObjectOfType<CharInventory>();
            }
            return m_inventory;
        }
    }

    protected UIBase uiBase
    {
        get
        {
            if( m_uiBase == null)
            {
                m_uiBase = GetComponentInParent<UIBase>();
            }
            return m_uiBase;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShowWeaponsOnClick();
        UpdateWeight();
        UpdateOptionPanel(null);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears the preview and the equipped weapon, then equips the default items for both
        // hands.
        RemoveItemTemp();
        UnEquipCurrentWeapon();
        if( inventory != null)
            inventory.EquipItemDefault(CharSlotType.leftHand | CharSlotType.rightHand);
    }

    private void LoadWeapons()
    {
        foreach (var w in itemDataBase.GetWeaponDataToPlayer())
        {
            // Default weapons get no button.
            if (!w.item.isDefault)
            {
                var button = Instantiate(m_buttonBase, m_content, false);
                button.Init(w);
                m_itemButtons.Add(button);
            }
        }
    }

    private void ClearButton()
    {
        foreach (Transform child in m_content)
        {
            // Destroy is deferred to the end of the frame, so the old buttons still sit under
            // m_content while LoadWeapons adds new ones in the same call.
            Destroy(child.gameObject);
        }
        m_itemButtons.Clear();
    }

    public void ShowWeaponsOnClick()
    {
        PrepareChangeTab();
        LoadWeapons();
        m_weaponButton.ActiveItem();
        m_inventoryType = InventoryType.Weapon;
        UpdateStateButtons();
    }

    public void ShowDefenseOnClick()
    {
        PrepareChangeTab();
        // The Defense and Extra tabs load no buttons, and their cases in the click handlers below
        // do nothing.
        m_defenseButton.ActiveItem();
        m_inventoryType = InventoryType.Defense;
    }

    public void ShowExtraOnClick()
    {
        PrepareChangeTab();
        m_extraButton.ActiveItem();
        m_inventoryType = InventoryType.Extra;
    }

    public void PrepareChangeTab()
    {
        ClearButton();
        UpdateOptionPanel(null);
        m_currentItemSelected = -1;
        RemoveItemTemp();
        UnEquipCurrentWeapon();
        // The two slots are combined with bitwise OR so that one call equips the defaults for both
        // hands.
        inventory.EquipItemDefault(CharSlotType.leftHand | CharSlotType.rightHand);
    }

    public void BuyButtonOnClick()
    {
        ItemData itemData = itemDataBase.GetDataById(m_currentItemSelected);
        // On success the bought weapon is equipped, the button states are refreshed, and the
        // option panel is redrawn from the inventory's copy; on failure the NoCoins UI is stacked.
        StoreManager.BuyItem(itemData.price, m_currentItemSelected, 15000, 1f, (bool success) =>
         {
             if (success)
             {
                 SelectItemOnClick();
                 UpdateStateButtons();
                 UpdateOptionPanel(inventory.GetItem(itemData.id) as AWeapon);
             }
             else
             {
                 UIManager.Instance.StackUI(UIType.NoCoins);
             }
         });
    }

    public void ItemSelectedOnClick(int itemId)
    {
        switch (m_inventoryType)
        {
            case InventoryType.Weapon:
                WeaponSelected(itemId);
                break;
            case InventoryType.Defense:
                break;
            case InventoryType.Extra:
                break;
            default:
                break;
        }
    }

    public void SelectItemOnClick()
    {
        switch (m_inventoryType)
        {
            case InventoryType.Weapon:
                SelectItemWeaponOnClick();
                break;
            case InventoryType.Defense:
                break;
            case InventoryType.Extra:
                break;
            default:
                break;
        }
        UpdateWeight();
    }

    public void UnSelectItemOnClick()
    {
        switch (m_inventoryType)
        {
            case InventoryType.Weapon:
                UnselectItemWeaponOnClick();
                break;
            case InventoryType.Defense:
                break;
            case InventoryType.Extra:
                break;
            default:
                break;
        }
        UpdateWeight();
    }

    private void WeaponSelected(int itemId)
    {
        // The preview and the equipped weapon are both cleared first, so only the clicked weapon
        // ends up on the character.
        RemoveItemTemp();
        UnEquipCurrentWeapon();
        var weapon = inventory.GetItem<TH.Inventory.Weapon.AWeapon>(itemId);
        if (weapon == null)
        {
            // When the weapon isn't owned, a temporary instance is created, initialised with the
            // inventory's character, equipped, and broadcast with the "cuWe" message.
            m_itemTemp = ItemCreator.CreateItem(itemId);
            weapon = m_itemTemp as AWeapon;
            m_itemTemp.Init(inventory.charControl);
            m_itemTemp.Equip();
            Messenger.Broadcast("cuWe",weapon);
        }
        else
            inventory.EquipItem(itemId);

        m_currentItemSelected = itemId;
        UpdateOptionPanel(weapon);
    }

    private void SelectItemWeaponOnClick()
    {
        // Proceeds unless the added weight passes the limit, and a weightMax of -1 means no limit.
        // For example, a current weight of 8 plus a weight of 3 against a max of 10 gives 11 > 10,
        // so the notification shows; with a max of -1 it always proceeds.
        if (!(inventory.currentWeight + itemDataBase.GetItemById(m_currentItemSelected).weight > inventory.weightMax && inventory.weightMax != -1))
        {
            RemoveItemTemp();
            // The preview is removed before ItemCreator creates the real item. The item is then
            // marked equipped and saved, and ItemSelectedOnClick re-runs the selection for the
            // same id.
            ItemCreator.CreateItem(m_currentItemSelected, 1, inventory.charControl);
            PlayerDataManager.Instance.itemsData.EquipItem(m_currentItemSelected);
            PlayerDataManager.Instance.Save();
            ItemSelectedOnClick(m_currentItemSelected);
            UpdateStateButtons();
        }
        else
        {
            var notif = Instantiate(m_UiNotification, uiBase.transform);
            notif.Notify(Multilanguage.LanguageManager.GetText("global_maxweight_lbl"), 3f, uiBase);
        }
    }

    private void UnselectItemWeaponOnClick()
    {        
        PlayerDataManager.Instance.itemsData.UnequipItem(m_currentItemSelected);
        PlayerDataManager.Instance.Save();
        // Destroys the object that RemoveItem returns. Reselecting the same id then runs
        // WeaponSelected again, which previews the weapon as a temporary item when the inventory
        // no longer returns it.
        Destroy(inventory.RemoveItem(m_currentItemSelected).gameObject);
        ItemSelectedOnClick(m_currentItemSelected);
        UpdateStateButtons();
    }

    private void UpdateStateButtons()
    {
        foreach (var btn in m_itemButtons)
        {
            btn.UpdateStateButton();
        }
    }

    private void UpdateOptionPanel(Item item)
    {
        if (item != null)
        {
            m_optionsSelect.SetActive(true);
            UpdateItemGui(itemDataBase.GetDataById(item.id));
            // A non-weapon item reaches UpdateWeapon as null and takes the UpdateGUINull path.
            UpdateWeapon(item as AWeapon);
        }
        else
        {
            m_optionsSelect.SetActive(false);
        }
    }

    private void UpdateWeapon(AWeapon weapon)
    {
        // All stat rows are hidden first, and each branch then turns on only the rows that apply.
        m_uiUpdateItemControl.DisableAllItem();
        if (weapon == null)
        {
            UpdateGUINull();
        }
        else if (weapon is GunWeapon)
        {
            OnGUIInfoFireArm(weapon as GunWeapon);
            m_nameWeapontext.text = GetWeaponName(weapon.id);
        }
        else if (weapon is MeleeWeapon)
        {
            OnGUIInfoMelee(weapon as MeleeWeapon);
            m_nameWeapontext.text = GetWeaponName(weapon.id);
        }
    }

    /// <summary>
    /// Virtual so subclasses can add panels; the in-game subclass calls this base and adds its ammo
    /// panel on top.
    /// </summary>
    protected virtual void OnGUIInfoFireArm(GunWeapon weapon)
    {
        m_uiUpdateItemControl.ActiveItem(UIUpdateItemControl.DataTypeWeapon.weight, weapon.weight);
        m_uiUpdateItemControl.ActiveItem(UIUpdateItemControl.DataTypeWeapon.power, weapon.power);
        m_uiUpdateItemControl.ActiveItem(UIUpdateItemControl.DataTypeWeapon.shoothingDistance, weapon.bullet.shootingDistance);
    }

    protected virtual void OnGUIInfoMelee(MeleeWeapon weapon)
    {
        m_uiUpdateItemControl.ActiveItem(UIUpdateItemControl.DataTypeWeapon.weight, weapon.weight);
        m_uiUpdateItemControl.ActiveItem(UIUpdateItemControl.DataTypeWeapon.power, weapon.power);
    }

    private void UpdateWeight()
    {
        m_currentWeightText.text = inventory.currentWeight.ToString();
        m_maxWeightText.text = inventory.weightMax.ToString();
    }

    private void UpdateItemGui(ItemData itemData)
    {
        if (itemData != null)
        {
            var itemState = PlayerDataManager.Instance.itemsData.GetData(itemData.id);
            bool isBought = itemState.isBought;
            bool isEquipped = itemState.isEquipped;
            // Buy shows when the item isn't bought, select when it is bought but not equipped, and
            // unselect when it is bought and equipped. For example, a bought, unequipped item
            // shows only select with an empty price.
            m_buyButton.SetActive(!isBought);
            m_selectButton.SetActive(!isEquipped && isBought);
            m_unselectButton.SetActive(isEquipped && isBought);
            // For example, an unbought item priced at 300 gives "$300" in every price text.
            UpdatePriceText(isBought ? "" : "$" + itemData.price.ToString());
        }
        else
        {
            m_buyButton.SetActive(false);
            m_selectButton.SetActive(false);
            m_unselectButton.SetActive(false);
            UpdatePriceText("");
        }
    }

    private void UpdatePriceText(string text)
    {
        foreach (var priceText in m_priceText)
        {
            priceText.text = text;
        }
    }

    protected string GetWeaponName(int id)
    {
        return itemDataBase.GetDataById(id).name;
    }

    private void AddItemTemp(int id)
    {
        var item = ItemCreator.CreateItem(m_currentItemSelected);
        item.Init(inventory.charControl);
        item.Equip();
    }

    private void RemoveItemTemp()
    {
        if (m_itemTemp != null)
        {
            m_itemTemp.Unequip();
            Destroy(m_itemTemp.gameObject);
            m_itemTemp = null;
        }
    }

    private void UnEquipCurrentWeapon()
    {
        if (inventory != null)
        {
            var weapon = inventory.weaponEquipped;
            if (weapon != null)
            {
                inventory.UnequipItem(weapon, true);
            }
        }
    }

    /// <summary>
    /// Empty hook for subclasses, called when the option panel has no weapon to show.
    /// </summary>
    protected virtual void UpdateGUINull()
    {

    }
}
