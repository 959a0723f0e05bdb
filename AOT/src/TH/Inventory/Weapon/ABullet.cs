using UnityEngine;

namespace TH.Inventory.Weapon
{
    /// <summary>
    /// A pooled shot: flies straight forward at m_speed up to shootingDistance, and the first
    /// opponent it touches takes the gun's damage; then it goes back to the pool.
    /// </summary>
    public class ABullet : APool
    {
        private const float HitRadius = 0.2f;

        [SerializeField]
        private int m_id;
        [SerializeField]
        private float m_speed;
        [SerializeField]
        private float m_shootingDistance;

        private GunWeapon m_owner;
        private float m_power;
        private float m_distance;
        private bool m_isFlying;

        #region Property
        public int id { get { return m_id; } }
        public float shootingDistance { get { return m_shootingDistance; } }
        protected float _power { get { return m_power; } }
        protected float _speed { get { return m_speed; } }
        #endregion

        public virtual void Init(GunWeapon owner)
        {
            m_owner = owner;
            m_power = owner.power;
        }

        /// <summary>
        /// A thrown shot (one with a Rigidbody, like a grenade) is left to physics.
        /// </summary>
        public virtual void Fire()
        {
            Use();
            gameObject.SetActive(true);
            m_distance = 0f;
            m_isFlying = GetComponent<Rigidbody>() == null;
        }

        private void Update()
        {
            if (!m_isFlying)
            {
                return;
            }
            float step = m_speed * Time.deltaTime;
            transform.position += transform.forward * step;
            m_distance += step;

            if (m_owner.HitOpponent(transform.position, HitRadius) || m_distance >= m_shootingDistance)
            {
                BackToPool();
            }
        }

        private void BackToPool()
        {
            m_isFlying = false;
            Reuse();
            gameObject.SetActive(false);
        }
    }
}
