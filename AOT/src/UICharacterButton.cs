/*
 * One button in the character selection list: it shows a character's icon, shows a lock when the
 * character isn't bought and a mark when it's equipped, and forwards clicks to the parent
 * UICharacterSelection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TH.DAO;
using UnityEngine.UI;

public class UICharacterButton : UIBehaviour
{
    [SerializeField] private int m_characterId;
    [SerializeField] private Image m_icon;
    [SerializeField] private GameObject m_lockIcon;
    [SerializeField] private GameObject m_selectIcon;

    private PlayerDataManager.CharacterData m_characterData;

    public int characterId { get { return m_characterId; } }

    public void Init(CharacterData characterData)
    {
        m_characterId = characterData.id;
        m_icon.sprite = characterData.icon;
    }

    /// <summary>
    /// Fetched from PlayerDataManager by m_characterId on first read and then cached, so Init has
    /// to run before the first read.
    /// </summary>
    public PlayerDataManager.CharacterData characterData
    {
        get
        {
            if (m_characterData == null)
            {
                m_characterData = PlayerDataManager.Instance.charactersData.GetData(m_characterId);
            }
            return m_characterData;
        }
    }

    public void SelectCharacterOnClick()
    {
        // Searches upward from this object, so the button must sit under a UICharacterSelection.
        gameObject.GetComponentInParent<UICharacterSelection>().SelectCharacterOnClick(m_characterId);
    }

    public void UpdateStateButton()
    {
        if (characterData.isBought)
        {
            m_lockIcon.SetActive(false);
        }
        else
        {
            m_lockIcon.SetActive(true);
        }

        if (characterData.isEquipped)
        {
            m_selectIcon.SetActive(true);
        }
        else
        {
            m_selectIcon.SetActive(false);
        }
    }
}
