using UnityEngine;
using Character;
using TH.Character.Player;

namespace TH.Inventory.Weapon
{
    /// <summary>
    /// A weapon attacks when its owner asks, at most once every m_rate seconds.
    /// </summary>
    public abstract class AWeapon : Item
    {
        [SerializeField]
        private float m_power;
        [SerializeField]
        private WeaponType m_weaponType;
        /// <summary>
        /// Seconds between two attacks.
        /// </summary>
        [SerializeField]
        private float m_rate = 0.5f;

        private float m_timer;

        #region Property
        public float power { get { return m_power; } }
        public WeaponType weaponType { get { return m_weaponType; } }
        /// <summary>
        /// How far the weapon reaches.
        /// </summary>
        public abstract float range { get; }
        #endregion

        private void Update()
        {
            if (m_timer > 0f)
            {
                m_timer -= Time.deltaTime;
            }
        }

        public void Attack()
        {
            if (m_timer > 0f)
            {
                return;
            }
            m_timer = m_rate;
            Fire();
        }

        protected abstract void Fire();

        /// <summary>
        /// Hits the first opponent within radius of the position; false when there is none.
        /// Players and enemies are opponents; dead characters are no one's.
        /// </summary>
        internal bool HitOpponent(Vector3 position, float radius)
        {
            foreach (Collider collider in Physics.OverlapSphere(position, radius))
            {
                CharControl target = collider.GetComponentInParent<CharControl>();
                if (target != null && !target.isDead && (target is PlayerControl) != (owner is PlayerControl))
                {
                    new Damage(owner, target, this, null).Execute();
                    return true;
                }
            }
            return false;
        }
    }
}
