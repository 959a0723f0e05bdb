using System.Collections.Generic;
using UnityEngine;
using Skills;
using TH.AI.Stats;
using TH.Inventory;

namespace Character
{
    /// <summary>
    /// A character: hp, stats, inventory and skills; it dies once, when its hp reaches 0.
    /// </summary>
    public class CharControl : MonoBehaviour, IReciveDamage
    {
        [SerializeField]
        private int m_id;
        [SerializeField]
        private CharStatus m_charStatus = new CharStatus();
        [SerializeField]
        private CharStat m_charStat = new CharStat();

        private CharInventory m_inventory;
        private List<Skill> m_skills = new List<Skill>();

        #region Property
        public int id { get { return m_id; } }
        public CharStatus charStatus { get { return m_charStatus; } }
        public CharStat charStat { get { return m_charStat; } }
        public CharInventory inventory { get { return m_inventory; } }
        public bool isDead { get { return m_charStatus.hp <= 0f; } }
        #endregion

        protected virtual void Awake()
        {
            m_inventory = GetComponent<CharInventory>();
            m_charStat.Init(m_skills);
            m_charStatus.AddHp(m_charStatus.hpMax);
        }

        public void ReciveDamage(float damage)
        {
            if (isDead)
            {
                return;
            }
            m_charStatus.AddHp(-damage);
            if (isDead)
            {
                OnDeath();
            }
        }

        protected virtual void OnDeath()
        {
        }

        #region Skills
        /// <summary>
        /// Refused (null) when a skill with the same id is already held; applyEffects applies it at once.
        /// </summary>
        public Skill AddSkill(Skill skill, bool applyEffects)
        {
            if (GetSkill(skill.id) != null)
            {
                return null;
            }
            m_skills.Add(skill);
            skill.transform.SetParent(transform, false);
            if (applyEffects)
            {
                skill.ApplyEffects(this);
            }
            return skill;
        }

        /// <summary>
        /// Returns the removed skill, or null when it was not held; destroy also destroys its object.
        /// </summary>
        public Skill RemoveSkill(Skill skill, bool destroy)
        {
            if (!m_skills.Remove(skill))
            {
                return null;
            }
            if (destroy)
            {
                Destroy(skill.gameObject);
            }
            return skill;
        }

        public Skill GetSkill(int skillId)
        {
            return m_skills.Find(x => x.id == skillId);
        }
        #endregion
    }
}
