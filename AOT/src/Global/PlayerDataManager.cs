/*
 * Holds the player's progress as three JSON record lists (items, skills, characters) plus a few
 * plain settings, and lives across scenes from its Awake. Load builds each list from its
 * PlayerPrefs key, falling back to the First* builders, which read the item, skill and character
 * databases. Save writes everything back and flushes PlayerPrefs. Changes made through the item
 * and skill lists broadcast their update event through Messenger, so screens can refresh from the
 * changed record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The player's saved state, kept across scenes and written to PlayerPrefs by Save.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
    #region DATA
    /// <summary>
    /// Shared record shape: stock is a count for items (coins included) and a level for skills;
    /// isBought and isEquipped are the shop and loadout flags.
    /// </summary>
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

    /// <summary>
    /// Records saved as JSON under their PlayerPrefs key; the first start creates them.
    /// </summary>
    public abstract class DataList<T> where T : Data
    {
        protected List<T> m_data;
        private string m_key;
        /// <summary>
        /// Messenger event name broadcast by Change; null for the character list, which never calls
        /// Change.
        /// </summary>
        private string m_updateEvent;

        protected DataList(string key, string updateEvent, Func<List<T>> create)
        {
            m_key = key;
            m_updateEvent = updateEvent;
            // Once a key has been saved, the list comes only from the stored JSON and create never
            // runs again for it.
            m_data = PlayerPrefs.HasKey(key) ? JsonConvert.DeserializeObject<List<T>>(PlayerPrefs.GetString(key)) : create();
        }

        internal void Save()
        {
            PlayerPrefs.SetString(m_key, JsonConvert.SerializeObject(m_data));
        }

        public T GetData(int id)
        {
            // Returns null when no record has the id.
            return m_data.Find(x => x.id == id);
        }

        protected List<T> GetEquipped()
        {
            return m_data.FindAll(x => x.isEquipped);
        }

        // Every change of a record broadcasts the list's update event with that record.
        protected void Change(int id, Action<T> change)
        {
            // The id must exist: with no record, change receives null and the field write inside
            // it throws before any broadcast.
            T data = GetData(id);
            change(data);
            Messenger.Broadcast(m_updateEvent, data);
        }
    }

    public class ItemsDataList : DataList<ItemData>
    {
        public ItemsDataList(Func<List<ItemData>> create) : base("items_data", EventID.UserSetting.itemDataUpdate, create) { }

        public void AddStock(int id, float quantity)
        {
            // A negative quantity spends; StoreManager.Pay checks the currency stock before
            // passing -price here.
            Change(id, x => x.stock += quantity);
        }

        public void EquipItem(int id)
        {
            Change(id, x => x.isEquipped = true);
        }

        public void UnequipItem(int id)
        {
            Change(id, x => x.isEquipped = false);
        }

        public List<ItemData> getItemsEquipped()
        {
            return GetEquipped();
        }
    }

    /// <summary>
    /// A skill's stock is its level.
    /// </summary>
    public class SkillsDataList : DataList<SkillData>
    {
        public SkillsDataList(Func<List<SkillData>> create) : base("skills_data", EventID.UserSetting.skillDataUpdate, create) { }

        public void AddStock(int id, float quantity)
        {
            Change(id, x => x.stock += quantity);
        }

        public List<SkillData> GetSkillEquipped()
        {
            return GetEquipped();
        }
    }

    public class CharactersDataList : DataList<CharacterData>
    {
        public CharactersDataList(Func<List<CharacterData>> create) : base("characters_data", null, create) { }

        public CharacterData GetCharacterEquipped()
        {
            // Null when no character is equipped.
            return m_data.Find(x => x.isEquipped);
        }

        /// <summary>
        /// One character is equipped at a time.
        /// </summary>
        public void EquipCharacter(int id)
        {
            foreach (CharacterData data in m_data)
            {
                // Example: with records 1 and 2, EquipCharacter(2) leaves 1 false and 2 true; an
                // unknown id clears every flag. No event is broadcast.
                data.isEquipped = data.id == id;
            }
        }
    }
    #endregion

    #region VARIABLES
    /// <summary>
    /// Read only by FirstItems, so changing them affects new saves only.
    /// </summary>
    [SerializeField] private float m_startCoins;
    [SerializeField] private float m_startLevelPoints;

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
        // Each list writes its own key; PlayerPrefs.Save at the end flushes them together with the
        // settings.
        itemsData.Save();
        skillsData.Save();
        charactersData.Save();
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
        // Each constructor runs its First* builder only when its key is missing, so the databases
        // must be loadable here on a first start.
        itemsData = new ItemsDataList(FirstItems);
        skillsData = new SkillsDataList(FirstSkills);
        charactersData = new CharactersDataList(FirstCharacters);

        // Enum values are stored as ints; the defaults are eInputType.none, difficulty 0 and an
        // unfinished tutorial.
        inputType = (eInputType)PlayerPrefs.GetInt("input_type", (int)eInputType.none);
        gameDifficulty = (GameDifficultyType)PlayerPrefs.GetInt("game_difficulty", 0);
        tutorialCompleted = PlayerPrefs.GetInt("tutorial_completed", 0) == 1;
        enemiesKilled = PlayerPrefs.GetInt("number_enemies_killed", 0);
        gameHordeAmount = PlayerPrefs.GetInt("number_games", 0);
    }
    #endregion

    #region FIRST START
    /// <summary>
    /// Default items (enemy weapons aside) bought and equipped; coins (15000) and level points
    /// (15001) at their start stock.
    /// </summary>
    private List<ItemData> FirstItems()
    {
        List<ItemData> items = new List<ItemData>();
        foreach (TH.DAO.ItemData record in TH.DAO.ItemDataBase.Instance.GetItemsData())
        {
            // Enemy weapons and records with no Item prefab (such as the currencies) are neither
            // bought nor equipped at first.
            bool isDefault = record.itemType != TH.DAO.ItemType.enemyWeapon && record.item != null && record.item.isDefault;
            float stock = isDefault ? record.item.stock : 0f;
            // The currency overrides win over any default stock; example: m_startCoins 1000 gives
            // coins a stock of 1000.
            if (record.id == 15000)
            {
                stock = m_startCoins;
            }
            else if (record.id == 15001)
            {
                stock = m_startLevelPoints;
            }
            items.Add(new ItemData { id = record.id, stock = stock, isBought = isDefault, isEquipped = isDefault });
        }
        return items;
    }

    // The playable skills at level 0.
    private List<SkillData> FirstSkills()
    {
        // Stock stays at its default 0, and each record is both bought and equipped.
        return TH.DAO.SkillDataBase.Instance.GetSkillDataPlayable().Select(x => new SkillData { id = x.id, isBought = true, isEquipped = true }).ToList();
    }

    // The first playable character bought and equipped.
    private List<CharacterData> FirstCharacters()
    {
        // The index i follows GetCharacterDataPlayable's order, so only the record at position 0
        // is bought and equipped.
        return TH.DAO.CharacterDataBase.Instance.GetCharacterDataPlayable().Select((x, i) => new CharacterData { id = x.id, isBought = i == 0, isEquipped = i == 0 }).ToList();
    }
    #endregion
}
