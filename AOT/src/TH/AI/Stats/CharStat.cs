/*
 * Multiplies a character's serialized attack and defence by the stat functions of its skills; Init
 * must hand over the skill list before either calculation, since Multiplier walks it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Skills;
using Stats;

namespace TH.AI.Stats
{
    /// <summary>
    /// Attack and defence of a character: the base values times the functions of its active skills.
    /// </summary>
    [Serializable]
    public class CharStat
    {
        [SerializeField]
        private float m_attackPower;
        [SerializeField]
        private float m_defense;

        [NonSerialized]
        private List<Skill> m_skills;

        public void Init(List<Skill> skills)
        {
            // Keeps the caller's list, so skills added to it later count too.
            m_skills = skills;
        }

        public float CalculateDamage(float power)
        {
            // Example: power 10, m_attackPower 0 and one active skill whose attack function is
            // 1.25 give (10 + 0) * 1.25 = 12.5.
            return (power + m_attackPower) * Multiplier(Stat.attackPower);
        }

        public float GetDefense()
        {
            return m_defense * Multiplier(Stat.defense);
        }

        private float Multiplier(Stat stat)
        {
            float result = 1f;
            for (int i = 0; i < m_skills.Count; i++)
            {
                StatFunction function = m_skills[i].GetFunction(stat);
                if (m_skills[i].isActive && function != null)
                {
                    result *= function.value;
                }
            }
            return result;
        }
    }
}
