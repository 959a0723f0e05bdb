using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    public class CharacterDataBase : ScriptableObjectSingleton<CharacterDataBase>
    {
        [SerializeField] private List<CharacterData> m_characters = new List<CharacterData>();

        public CharacterData GetDataById(int id)
        {
            return m_characters.Find(x => x.id == id);
        }

        public List<CharacterData> GetCharacterDataPlayable()
        {
            return m_characters.FindAll(x => x.playable);
        }
    }
}
