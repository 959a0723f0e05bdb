using System;
using Skills;

namespace TH.DAO
{
    /// <summary>
    /// One level of a skill; it is looked up by id + level (skill 2070 at level 2 is 2072).
    /// </summary>
    [Serializable]
    public class SkillData : AData
    {
        public int level;
        public bool playable;
        public Skill skill;
    }
}
