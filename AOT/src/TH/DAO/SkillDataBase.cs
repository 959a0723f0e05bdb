/*
 * Finds skill records by the sum of their id and level, and lists playable ones at their first
 * level.
 */
using System.Collections.Generic;

namespace TH.DAO
{
    public class SkillDataBase : ADataBase<SkillDataBase, SkillData>
    {
        public override SkillData GetDataById(int id)
        {
            // The first listed match wins, so id 2070 at level 2 and id 2071 at level 1 both
            // answer 2072.
            return m_data.Find(x => x.id + x.level == id);
        }

        /// <summary>
        /// The player's skills at their first level.
        /// </summary>
        public List<SkillData> GetSkillDataPlayable()
        {
            return m_data.FindAll(x => x.playable && x.level == 0);
        }
    }
}
