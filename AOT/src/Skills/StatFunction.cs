using System;
using Stats;

namespace Skills
{
    /// <summary>
    /// One stat a skill changes: the stat is multiplied by value while the skill is active.
    /// </summary>
    [Serializable]
    public class StatFunction
    {
        public Stat stat;
        public float value = 1f;
    }
}
