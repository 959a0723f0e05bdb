/*
 * One item button in the inventory list. Init sets its item id and icon, and UpdateStateButton
 * shows a lock when the item isn't bought and a selected background and mark when it's equipped.
 * SelectCharacterOnClick forwards the item id to the parent UIInventorySelection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TH.DAO;
using UnityEngine.UI;

public class UIItemInventoryButton : UIBehaviour
{
    [SerializeField] private int m_itemId;
    [SerializeField] private Image m_icon;
    [SerializeField] private GameObject m_lockIcon;
    [SerializeField] private GameObject m_iconSelected;
    [SerializeField] private Image m_iconBg;
    [SerializeField] private Sprite m_selectedIconBg;
    [SerializeField] private Sprite m_unselectedIconBg;

    private PlayerDataManager.ItemData m_itemDataPersisted;

    public int itemId { get { return m_itemId; } }

    /// <summary>
    /// Loaded from PlayerDataManager by itemId on first read and then cached, so Init must run
    /// before UpdateStateButton first reads it.
    /// </summary>
    private PlayerDataManager.ItemData itemDataPersisted
    {
        get
        {
            if (m_itemDataPersisted == null)
            {
                m_itemDataPersisted = PlayerDataManager.Instance.itemsData.GetData(itemId);
            }
            return m_itemDataPersisted;
        }
    }

    public void Init(ItemData itemData)
    {
        m_itemId = itemData.id;
        m_icon.sprite = itemData.icon;
    }

    public void SelectCharacterOnClick()
    {
        // Searches upward, so the button must sit under a UIInventorySelection, whose current tab
        // decides what the click does.
        gameObject.GetComponentInParent<UIInventorySelection>().ItemSelectedOnClick(m_itemId);
    }

    public void UpdateStateButton()
    {
        if (itemDataPersisted.isBought)
        {
            m_lockIcon.SetActive(false);
        }
        else
        {
            m_lockIcon.SetActive(true);
        }

        if (itemDataPersisted.isEquipped)
        {
            m_iconBg.sprite = m_selectedIconBg;
            m_iconSelected.SetActive(true);
        }
        else
        {
            m_iconBg.sprite = m_unselectedIconBg;
            m_iconSelected.SetActive(false);
        }
    }
}
