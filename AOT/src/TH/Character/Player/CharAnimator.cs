using System;
using UnityEngine;

namespace TH.Character.Player
{
    [Serializable]
    public class CharAnimator
    {
        [NonSerialized]
        private Animator m_animator;

        public void Init(Animator animator)
        {
            m_animator = animator;
        }

        /// <summary>
        /// The display pose, as in the menus and the shop.
        /// </summary>
        public void SetExhibit(bool value)
        {
            m_animator.SetBool("exhibit", value);
        }
    }
}
