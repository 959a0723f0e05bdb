/*
 * Keeps a character's hit points, bounded by a serialized maximum, and its current experience;
 * only AddHp and SetCurrentExp change them.
 */
using System;
using UnityEngine;

namespace Character
{
    [Serializable]
    public class CharStatus
    {
        [SerializeField]
        private float m_hpMax = 100f;

        /// <summary>
        /// Not serialized and changed only through AddHp, so it starts at 0 until something adds to
        /// it.
        /// </summary>
        private float m_hp;
        private float m_currentExp;

        #region Property
        public float hp { get { return m_hp; } }
        public float hpMax { get { return m_hpMax; } }
        public float currentExp { get { return m_currentExp; } }
        #endregion

        /// <summary>
        /// A negative amount takes hp away; hp stays between 0 and hpMax.
        /// </summary>
        public void AddHp(float amount)
        {
            m_hp = Mathf.Clamp(m_hp + amount, 0f, m_hpMax);
        }

        public void SetCurrentExp(float exp)
        {
            m_currentExp = exp;
        }
    }
}
