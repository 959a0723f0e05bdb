/*
 * Stores the direction and look direction PlayerControl receives from input events and applies
 * them in Move each frame; the stop flag makes Move do nothing until StartAllActions. Init must
 * give the transform before the first Move.
 */
using System;
using UnityEngine;

namespace TH.Character.Player
{
    /// <summary>
    /// Moves the player along its input direction at m_speed and turns it to its look direction,
    /// unless its actions are stopped.
    /// </summary>
    [Serializable]
    public class CharMotor
    {
        [SerializeField]
        private float m_speed = 5f;

        private Transform m_transform;
        private Vector3 m_direction;
        private Vector3 m_lookDirection;
        private bool m_isStopped;

        public bool isStopped { get { return m_isStopped; } }

        public void Init(Transform transform)
        {
            m_transform = transform;
        }

        public void SetDirection(Vector3 direction)
        {
            m_direction = direction;
        }

        public void SetLookDirection(Vector3 direction)
        {
            m_lookDirection = direction;
        }

        public void Move(float deltaTime)
        {
            if (m_isStopped)
            {
                return;
            }
            // The direction is not normalized, so speed scales with its length; example: (1,0,0),
            // speed 5 and deltaTime 0.02 move 0.1 units.
            m_transform.position += m_direction * m_speed * deltaTime;
            if (m_lookDirection != Vector3.zero)
            {
                m_transform.rotation = Quaternion.LookRotation(m_lookDirection);
            }
        }

        public void StopAllActions()
        {
            m_isStopped = true;
        }

        public void StartAllActions()
        {
            m_isStopped = false;
        }
    }
}
