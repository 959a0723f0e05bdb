using UnityEngine;
using Character;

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
            Collider[] colliders = Physics.OverlapSphere(owner.transform.position, m_range);
            for (int i = 0; i < colliders.Length; i++)
            {
                CharControl target = colliders[i].GetComponentInParent<CharControl>();
                if (IsOpponent(target))
                {
                    new Damage(owner, target, this, null).Execute();
                    return;
                }
            }
        }
    }
}
