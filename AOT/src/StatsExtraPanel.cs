/*
 * Shows one stat's level as a row of indicator objects and offers a button to raise that level by
 * one. On enable it reads the skill record for m_statId and the item 15001 record from
 * PlayerDataManager, draws both, then subscribes to skill and item update messages. OnDisable
 * removes those same listeners, so every enable must be matched by a disable. AddLevelStat buys a
 * level through the store and, on success, swaps the character's skill from the old level to the
 * new one.
 */
using UnityEngine;
using TH.AI.Stats;
using Character;
using TH.AI;

public class StatsExtraPanel : MonoBehaviour
{
    /// <summary>
    /// Skill id this panel tracks; SkillDataUpdateEvent ignores messages for any other id.
    /// </summary>
    [SerializeField] private int m_statId;

    [SerializeField] private GameObject m_button;
    /// <summary>
    /// Its child count is the maximum level, and each child is one level indicator.
    /// </summary>
    [SerializeField] private GameObject m_indicatorPanel;

    private CharControl m_player;

    private PlayerDataManager.SkillData m_skillData;
    private PlayerDataManager.ItemData m_levelCurrencyData;

    private void OnEnable()
    {
        m_player = FindObjectOfType<CharControl>();
        m_skillData = PlayerDataManager.Instance.skillsData.GetData(m_statId);
        m_levelCurrencyData = PlayerDataManager.Instance.itemsData.GetData(15001);
        // Draws the current state right away, because the listeners added next only react to later
        // changes.
        SkillDataUpdateEvent(m_skillData);
        ItemDataUpdateEvent(m_levelCurrencyData);
        Messenger.AddListener<PlayerDataManager.SkillData>(EventID.UserSetting.skillDataUpdate, SkillDataUpdateEvent);
        Messenger.AddListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener<PlayerDataManager.SkillData>(EventID.UserSetting.skillDataUpdate, SkillDataUpdateEvent);
        Messenger.RemoveListener<PlayerDataManager.ItemData>(EventID.UserSetting.itemDataUpdate, ItemDataUpdateEvent);
    }

    private void SkillDataUpdateEvent(PlayerDataManager.SkillData skillData)
    {
        if( skillData.id == m_statId)
        {
            UpdateLevel((int)skillData.stock);
            // The button shows only below the indicator count, which is the maximum level, and with
            // level points left.
            // Example: 5 indicators and level 3 shows it; level 5 hides it.
            m_button.SetActive(skillData.stock < m_indicatorPanel.transform.childCount && m_levelCurrencyData.stock > 0);
        }
    }

    private void ItemDataUpdateEvent(PlayerDataManager.ItemData itemData)
    {
        // Only item 15001 matters here; the button needs stock of it and a level below the
        // indicator count.
        if( itemData.id == 15001)
        {
            m_button.SetActive( itemData.stock > 0 && m_skillData.stock < m_indicatorPanel.transform.childCount);
        }
    }

    public void AddLevelStat()
    {
        // Captured before the purchase so the callback can pass ReplaceSkill both this old level
        // and the level read after the purchase.
        var lastLevel = (int)m_skillData.stock;
        Store.StoreManager.BuySkillLevel(1, m_statId, 15001, 1f, (bool success) =>
        {
            if (success)
            {
                SkillCreator.ReplaceSkill(m_statId, lastLevel, m_statId, (int)m_skillData.stock, m_player);
            }
        });
    }

    public void UpdateLevel(int level)
    {
        var i = 0;
        foreach (Transform t in m_indicatorPanel.transform)
        {
            // Turns on the first `level` children in hierarchy order and turns off the rest. For
            // example, level 2 with 5 children shows indicators 0 and 1.
            t.gameObject.SetActive(i < level);
            i++;
        }
    }
}
