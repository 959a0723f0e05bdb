/*
 * Builds the player character from the saved equipped character. It then creates every equipped
 * skill, using each skill's stored stock as its level, and every equipped item with its stored
 * stock. Both lists are walked from last to first.
 */
using UnityEngine;
using Character;
using System.Collections.Generic;
using Skills;
using TH.Character.Player;
using TH.DAO;

public class PlayerFactory
{
    public static PlayerControl CreatePlayerControlSelected()
    {
        PlayerControl newPlayerControl = null;

        // Character
        int charId = PlayerDataManager.Instance.charactersData.GetCharacterEquipped().id;
        CharacterData charData = ScriptableObjectSingleton<CharacterDataBase>.Instance.GetDataById(charId);
        if (charData != null)
        {
            newPlayerControl = (PlayerControl)MonoBehaviour.Instantiate(charData.character);
        }

        // Skills
        List<PlayerDataManager.SkillData> skillsData = PlayerDataManager.Instance.skillsData.GetSkillEquipped();
        for (int i = skillsData.Count - 1; i >= 0; --i)
        {
            PlayerDataManager.SkillData data = skillsData[i];
            // The stock is passed as the level, so SkillCreator looks up id + stock. For example,
            // id 100 with stock 2 creates skill 102.
            SkillCreator.CreateSkill(data.id, (int)data.stock, newPlayerControl);
        }

        // Items
        List<PlayerDataManager.ItemData> itemsData = PlayerDataManager.Instance.itemsData.getItemsEquipped();
        for (int i = itemsData.Count - 1; i >= 0; --i)
        {
            PlayerDataManager.ItemData data = itemsData[i];
            ItemCreator.CreateItem(data.id, (int)data.stock, newPlayerControl);
        }

        return newPlayerControl;
    }
}
