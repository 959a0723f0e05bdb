using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved state, kept across scenes and written to PlayerPrefs by Save.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    #region DATA
    [Serializable]
    public class Data
    {
        public int id;
        public float stock;
        public bool isBought;
        public bool isEquipped;
    }

    [Serializable]
    public class ItemData : Data { }
    [Serializable]
    public class SkillData : Data { }
    [Serializable]
    public class CharacterData : Data { }

    public class DataList<T> where T : Data
    {
        protected List<T> m_data;

        public DataList(List<T> data)
        {
            m_data = data;
        }

        public T GetData(int id)
        {
            return m_data.Find(x => x.id == id);
        }

        protected List<T> GetEquipped()
        {
            return m_data.FindAll(x => x.isEquipped);
        }
    }

    /// <summary>
    /// Every change of an item's data broadcasts itemDataUpdate with that data.
    /// </summary>
    public class ItemsDataList : DataList<ItemData>
    {
        public ItemsDataList(List<ItemData> data) : base(data) { }

        public void AddStock(int id, float quantity)
        {
            ItemData data = GetData(id);
            data.stock += quantity;
            Messenger.Broadcast(EventID.UserSetting.itemDataUpdate, data);
        }

        public void EquipItem(int id)
        {
            SetEquipped(id, true);
        }

        public void UnequipItem(int id)
        {
            SetEquipped(id, false);
        }

        public List<ItemData> getItemsEquipped()
        {
            return GetEquipped();
        }

        private void SetEquipped(int id, bool isEquipped)
        {
            ItemData data = GetData(id);
            data.isEquipped = isEquipped;
            Messenger.Broadcast(EventID.UserSetting.itemDataUpdate, data);
        }
    }

    /// <summary>
    /// A skill's stock is its level.
    /// </summary>
    public class SkillsDataList : DataList<SkillData>
    {
        public SkillsDataList(List<SkillData> data) : base(data) { }

        public void AddStock(int id, float quantity)
        {
            SkillData data = GetData(id);
            data.stock += quantity;
            Messenger.Broadcast(EventID.UserSetting.skillDataUpdate, data);
        }

        public List<SkillData> GetSkillEquipped()
        {
            return GetEquipped();
        }
    }

    public class CharactersDataList : DataList<CharacterData>
    {
        public CharactersDataList(List<CharacterData> data) : base(data) { }

        public CharacterData GetCharacterEquipped()
        {
            return m_data.Find(x => x.isEquipped);
        }

        /// <summary>
        /// One character is equipped at a time.
        /// </summary>
        public void EquipCharacter(int id)
        {
            foreach (CharacterData data in m_data)
            {
                data.isEquipped = data.id == id;
            }
        }
    }
    #endregion

    #region VARIABLES
    [SerializeField] private float m_startCoins;
    [SerializeField] private float m_startLevelPoints;

    private List<ItemData> m_items;
    private List<SkillData> m_skills;
    private List<CharacterData> m_characters;

    public ItemsDataList itemsData { get; private set; }
    public SkillsDataList skillsData { get; private set; }
    public CharactersDataList charactersData { get; private set; }

    public eInputType inputType { get; set; }
    public GameDifficultyType gameDifficulty { get; set; }
    public bool tutorialCompleted { get; set; }
    public int enemiesKilled { get; set; }
    public int gameHordeAmount { get; set; }
    #endregion

    #region INITIALIZATION
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        Load();
    }
    #endregion

    #region SAVE / LOAD
    public void Save()
    {
        PlayerPrefs.SetString("items_data", JsonConvert.SerializeObject(m_items));
        PlayerPrefs.SetString("skills_data", JsonConvert.SerializeObject(m_skills));
        PlayerPrefs.SetString("characters_data", JsonConvert.SerializeObject(m_characters));
        PlayerPrefs.SetInt("input_type", (int)inputType);
        PlayerPrefs.SetInt("game_difficulty", (int)gameDifficulty);
        PlayerPrefs.SetInt("tutorial_completed", tutorialCompleted ? 1 : 0);
        // Read under these names by GPGSManager and UIRatePopup.
        PlayerPrefs.SetInt("number_enemies_killed", enemiesKilled);
        PlayerPrefs.SetInt("number_games", gameHordeAmount);
        PlayerPrefs.Save();
    }

    private void Load()
    {
        if (PlayerPrefs.HasKey("items_data"))
        {
            m_items = JsonConvert.DeserializeObject<List<ItemData>>(PlayerPrefs.GetString("items_data"));
            m_skills = JsonConvert.DeserializeObject<List<SkillData>>(PlayerPrefs.GetString("skills_data"));
            m_characters = JsonConvert.DeserializeObject<List<CharacterData>>(PlayerPrefs.GetString("characters_data"));
        }
        else
        {
            CreateFirstData();
        }
        itemsData = new ItemsDataList(m_items);
        skillsData = new SkillsDataList(m_skills);
        charactersData = new CharactersDataList(m_characters);

        inputType = (eInputType)PlayerPrefs.GetInt("input_type", (int)eInputType.none);
        gameDifficulty = (GameDifficultyType)PlayerPrefs.GetInt("game_difficulty", 0);
        tutorialCompleted = PlayerPrefs.GetInt("tutorial_completed", 0) == 1;
        enemiesKilled = PlayerPrefs.GetInt("number_enemies_killed", 0);
        gameHordeAmount = PlayerPrefs.GetInt("number_games", 0);
    }

    /// <summary>
    /// First start: default items (enemy weapons aside) and the first playable character bought
    /// and equipped, the playable skills at level 0, coins (15000) and level points (15001) at
    /// their start stock.
    /// </summary>
    private void CreateFirstData()
    {
        m_items = new List<ItemData>();
        foreach (TH.DAO.ItemData record in TH.DAO.ItemDataBase.Instance.GetItemsData())
        {
            bool isDefault = record.itemType != TH.DAO.ItemType.enemyWeapon && record.item != null && record.item.isDefault;
            float stock = isDefault ? record.item.stock : 0f;
            if (record.id == 15000)
                stock = m_startCoins;
            else if (record.id == 15001)
                stock = m_startLevelPoints;
            m_items.Add(new ItemData { id = record.id, stock = stock, isBought = isDefault, isEquipped = isDefault });
        }

        m_skills = new List<SkillData>();
        foreach (TH.DAO.SkillData record in TH.DAO.SkillDataBase.Instance.GetSkillDataPlayable())
        {
            m_skills.Add(new SkillData { id = record.id, stock = 0f, isBought = true, isEquipped = true });
        }

        m_characters = new List<CharacterData>();
        List<TH.DAO.CharacterData> characters = TH.DAO.CharacterDataBase.Instance.GetCharacterDataPlayable();
        for (int i = 0; i < characters.Count; i++)
        {
            m_characters.Add(new CharacterData { id = characters[i].id, isBought = i == 0, isEquipped = i == 0 });
        }
    }
    #endregion
}
