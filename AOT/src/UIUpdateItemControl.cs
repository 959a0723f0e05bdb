/*
 * Manages a group of upgrade rows found among its children. It can hide them all or show and fill
 * in the rows with a given id. Callers would normally hide all rows first and then show only the
 * ones they need.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIUpdateItemControl : UIBehaviour {
    // The m_updateId of each UIUpdateItem child.
    public static class DataTypeWeapon {
        public const int weight = 0, power = 1, shoothingDistance = 2;
    }

    [SerializeField]
    UIUpdateItem[] m_items;

    protected override void Awake() {
        base.Awake();

        // Hidden items too, as ActiveItem shows them on demand.
        m_items = GetComponentsInChildren<UIUpdateItem>(true);
    }

    public void DisableAllItem() {
        for (int i = 0; i < m_items.Length; i++) {
            m_items[i].gameObject.SetActive(false);
        }
    }
    
    /// <summary>
    /// Every row with a matching id is shown and given the value. An id that no row has changes
    /// nothing, and rows with other ids keep their current state.
    /// </summary>
    public void ActiveItem(int updateId, object obj) {
        for (int i = 0; i < m_items.Length; i++) {
            if(m_items[i].updateId == updateId) {
                m_items[i].gameObject.SetActive(true);
                m_items[i].SetAttribute(obj);
            }
        }
    }
}
