using UnityEngine;

namespace TH.Inventory.Weapon
{
    /// <summary>
    /// Hits the first opponent within m_range of its owner.
    /// </summary>
    public class MeleeWeapon : AWeapon
    {
        [SerializeField]
        private float m_range = 1.5f;

        public override float range { get { return m_range; } }

        protected override void Fire()
        {
            HitOpponent(owner.transform.position, m_range);
        }
    }
}
