using System.Collections.Generic;
using UnityEngine;
using Character;
using Stats;

namespace Skills
{
    /// <summary>
    /// A skill changes its holder's stats through its functions once its effects are applied.
    /// </summary>
    public class Skill : MonoBehaviour
    {
        [SerializeField]
        private int m_id;
        [SerializeField]
        private List<StatFunction> m_functions = new List<StatFunction>();

        private bool m_isActive;

        #region Property
        public int id { get { return m_id; } }
        public bool isActive { get { return m_isActive; } }
        #endregion

        // No effect here depends on who gave the skill.
        public void Init(CharControl owner)
        {
        }

        /// <summary>
        /// Nothing applies from a skill without functions, or to a dead target: then null.
        /// </summary>
        public Skill ApplyEffects(CharControl target)
        {
            if (m_functions.Count == 0 || target.isDead)
            {
                return null;
            }
            m_isActive = true;
            return this;
        }

        public StatFunction GetFunction(Stat stat)
        {
            return m_functions.Find(x => x.stat == stat);
        }
    }
}
