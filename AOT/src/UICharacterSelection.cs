/*
 * Runs the character selection screen: it builds one button per playable character, shows a
 * preview model under a spawn pivot, and switches between the select, buy and already-equipped
 * states. OnEnable finds the pivot and the current player by tag and takes the player's id as the
 * previewed character, then builds the list and sets the buttons. Clicking a character swaps the
 * preview model, and a successful purchase also equips the character. OnDisable puts the equipped
 * character back if a different one is being previewed. m_playerDataSelected is the shared state
 * that all these steps read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TH.DAO;
using TMPro;
using TH.Character.Player;

public class UICharacterSelection : UIBehaviour
{
	[Header("UI")]
    [SerializeField] private UICharacterButton m_buttonBase;
    [SerializeField] private RectTransform m_content;
    [SerializeField] private TextMeshProUGUI m_priceText;
    [SerializeField] private TextMeshProUGUI m_selectText;

    [Header("Buttons")]
    [SerializeField] private GameObject m_buyButton;
    [SerializeField] private GameObject m_selectButton;

    private PlayerControl m_playerControl;

    /// <summary>
    /// Kept across enable and disable; LoadCharacters fills it only once, while the content is
    /// still empty.
    /// </summary>
    private List<UICharacterButton> m_characterButtons = new List<UICharacterButton>();
    private CharacterData m_playerDataSelected;

    private Transform m_characterPivot;

    protected override void Start()
    {
        base.Start();
        
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        m_characterPivot = GameObject.FindWithTag("PointSpawnPlayer").transform;
        m_playerControl = GameObject.FindWithTag("Player").GetComponent<PlayerControl>();
        m_playerDataSelected = CharacterDataBase.Instance.GetDataById(m_playerControl.id);
		LoadCharacters();				
		StateButtonUpdate();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Skips the restore when the PlayerDataManager singleton no longer exists.
        if( Singleton<PlayerDataManager>.Instance != null)
        {
            var playerData = Singleton<PlayerDataManager>.Instance.charactersData.GetCharacterEquipped();
            if (m_playerDataSelected.id != playerData.id)
            {
                InstantiatePlayer(playerData.id, m_characterPivot);
                m_playerDataSelected = CharacterDataBase.Instance.GetDataById(playerData.id);
            }
        }
    }

    private void LoadCharacters()
    {
        // Returns early once buttons exist, so re-enabling the screen doesn't add duplicates.
        if (m_content.childCount > 0)
            return;

		var charactersData = CharacterDataBase.Instance.GetCharacterDataPlayable();

        for (int i = 0; i < charactersData.Count; i++)
        {
            var btn = Instantiate(m_buttonBase, m_content, false);
            btn.Init(charactersData[i]);
            m_characterButtons.Add(btn);
        }
    }

    private void StateButtonUpdate()
    {
        foreach (var btn in m_characterButtons)
        {
            btn.UpdateStateButton();
        }

        // There are three states. If the previewed character is equipped, only the select text
        // shows. If it is bought but not equipped, the select button shows. Otherwise the buy
        // button and the price show.
        if (m_playerDataSelected.id == Singleton<PlayerDataManager>.Instance.charactersData.GetCharacterEquipped().id)
        {
            m_selectButton.SetActive(false);
            m_buyButton.SetActive(false);
            m_priceText.gameObject.SetActive(false);
            m_selectText.gameObject.SetActive(true);
        }
        else if (Singleton<PlayerDataManager>.Instance.charactersData.GetData(m_playerDataSelected.id).isBought)
        {
            m_selectButton.SetActive(true);
            m_buyButton.SetActive(false);
            m_priceText.gameObject.SetActive(false);
            m_selectText.gameObject.SetActive(false);
        }
        else
        { 
            m_selectButton.SetActive(false);
            m_buyButton.SetActive(true);
            m_priceText.gameObject.SetActive(true);
            m_selectText.gameObject.SetActive(false);
            UpdatePriceText();
        }
    }

    public void SelectCharacterOnClick(int characterId)
    {
        InstantiatePlayer(characterId, m_characterPivot);
        m_playerDataSelected = CharacterDataBase.Instance.GetDataById(characterId);
        StateButtonUpdate();
    }

    public void ChangeCharacterOnClick()
    {
        // Equips and saves the previewed character, then refreshes so the screen falls into the
        // equipped state.
        PlayerDataManager.Instance.charactersData.EquipCharacter(m_playerDataSelected.id);
		PlayerDataManager.Instance.Save();
        StateButtonUpdate();
    }

    public void BuyButtonOnClick()
    {
        // On success the purchased character is equipped at once; on failure the NoCoins UI is
        // stacked.
        Store.StoreManager.BuyCharacter(m_playerDataSelected.price, m_playerDataSelected.id, 15000, 1f, (bool success) =>
        {
            if (success)
            {
                ChangeCharacterOnClick();
            }
            else
            {
                UIManager.Instance.StackUI(UIType.NoCoins);
            }
        });
    }

    private void UpdatePriceText()
    {
        // For example, a price of 500 gives "$500".
        m_priceText.text = "$" + m_playerDataSelected.price.ToString();
    }

    private void InstantiatePlayer(int id, Transform pivot)
    {
        // A held player is always destroyed and replaced. The old object stays in the scene until
        // the end of the frame, because Destroy is deferred.
        if (m_playerControl != null)
        {
            Destroy(m_playerControl.gameObject);
            m_playerControl = null;
        }else
		{
			// Without a held reference, an existing scene player is reused when its id matches and
			// destroyed otherwise.
			var player = FindObjectOfType<PlayerControl>();
			if( player != null)
			{
				if( player.id == id)
				{
					m_playerControl = player;
				}else
				{
                    Destroy(player.gameObject);
				}
			}
		}

		if(m_playerControl == null)
		{
            m_playerControl = Instantiate(CharacterDataBase.Instance.GetDataById(id).character, pivot.position, Quaternion.identity) as PlayerControl;
            m_playerControl.transform.parent = pivot;
            m_playerControl.transform.localPosition = Vector3.zero;
            m_playerControl.transform.localRotation = Quaternion.identity;
            // The new model sits at the pivot's origin with no rotation and is set to exhibit
            // mode.
            m_playerControl.charAnimator.SetExhibit(true);
		}    
    }
}
