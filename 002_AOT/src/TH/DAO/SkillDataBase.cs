using System.Collections.Generic;
using UnityEngine;

namespace TH.DAO
{
    public class SkillDataBase : ScriptableObjectSingleton<SkillDataBase>
    {
        [SerializeField] private List<SkillData> m_skills = new List<SkillData>();

        public SkillData GetDataById(int id)
        {
            return m_skills.Find(x => x.id + x.level == id);
        }

        /// <summary>
        /// The player's skills at their first level.
        /// </summary>
        public List<SkillData> GetSkillDataPlayable()
        {
            return m_skills.FindAll(x => x.playable && x.level == 0);
        }
    }
}
