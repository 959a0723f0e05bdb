using UnityEngine;

namespace TH.Inventory.Weapon
{
    /// <summary>
    /// Each shot takes one round of the cartridge and one bullet of its pool; a reload fills the
    /// cartridge from the ammunition.
    /// </summary>
    public class GunWeapon : AWeapon
    {
        [SerializeField]
        private ABullet m_bullet;
        [SerializeField]
        private int m_ammo;
        [SerializeField]
        private int m_ammoMax;
        [SerializeField]
        private int m_ammoCartridge;
        [SerializeField]
        private int m_ammoCartridgeMax;

        private PoolManager m_pool;
        private GunEffect m_gunEffect;

        #region Property
        public ABullet bullet { get { return m_bullet; } }
        /// <summary>
        /// Rounds outside the cartridge.
        /// </summary>
        public int ammo { get { return m_ammo; } }
        /// <summary>
        /// Most rounds the gun holds, cartridge included.
        /// </summary>
        public int ammoMax { get { return m_ammoMax; } }
        public int ammoCartridge { get { return m_ammoCartridge; } }
        public int ammoCartridgeMax { get { return m_ammoCartridgeMax; } }
        public override float range { get { return m_bullet.shootingDistance; } }
        #endregion

        private void Awake()
        {
            // Shots fly in world space, so they are kept at the scene root, not under the moving gun.
            m_pool = new PoolManager(null);
            m_pool.SetPool(m_bullet);
            m_gunEffect = GetComponent<GunEffect>();
            if (m_gunEffect != null)
            {
                m_gunEffect.Init(gameObject);
            }
        }

        protected override void Fire()
        {
            if (m_ammoCartridge <= 0)
            {
                if (m_gunEffect != null)
                {
                    m_gunEffect.PlayEmptyEffect();
                }
                return;
            }
            m_ammoCartridge--;
            ABullet shot = m_pool.GetPool<ABullet>();
            shot.transform.position = transform.position;
            shot.transform.rotation = owner.transform.rotation;
            shot.Init(this);
            shot.Fire();
            if (m_gunEffect != null)
            {
                m_gunEffect.PlayFireEffect();
            }
        }

        public void Reload()
        {
            int rounds = Mathf.Min(m_ammoCartridgeMax - m_ammoCartridge, m_ammo);
            if (rounds <= 0)
            {
                return;
            }
            m_ammoCartridge += rounds;
            m_ammo -= rounds;
            if (m_gunEffect != null)
            {
                m_gunEffect.PlayReloadEffect();
            }
        }

        public bool IsFullAmmon()
        {
            return m_ammo + m_ammoCartridge >= m_ammoMax;
        }

        /// <summary>
        /// Adds quantity rounds, up to ammoMax.
        /// </summary>
        public void AddFullAmmo(int quantity)
        {
            m_ammo = Mathf.Min(m_ammo + quantity, m_ammoMax - m_ammoCartridge);
        }
    }
}
