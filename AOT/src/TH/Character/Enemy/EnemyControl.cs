using System.Linq;
using UnityEngine;
using Character;
using TH.Inventory.Weapon;

namespace TH.Character.Enemy
{
    /// <summary>
    /// Walks straight to its target and, once in its weapon's reach, holds it ("plca") and hits it
    /// at the weapon's rate; it stops while the target is dead or inactive. At death it sends "enDe"
    /// and is destroyed.
    /// </summary>
    public class EnemyControl : CharControl
    {
        [SerializeField]
        private float m_speed = 3f;

        private Transform m_target;
        private CharControl m_targetControl;
        private bool m_isCatching;

        public void SetTarget(Transform target)
        {
            m_target = target;
            m_targetControl = target.GetComponent<CharControl>();
        }

        private void Update()
        {
            if (m_target == null || isDead)
            {
                return;
            }
            if (!m_target.gameObject.activeInHierarchy || (m_targetControl != null && m_targetControl.isDead))
            {
                SetCatching(false);
                return;
            }

            AWeapon weapon = inventory.weaponEquipped;
            Vector3 goal = m_target.position;
            goal.y = transform.position.y;
            if (goal != transform.position)
            {
                transform.rotation = Quaternion.LookRotation(goal - transform.position);
            }

            if (Vector3.Distance(goal, transform.position) <= weapon.range)
            {
                SetCatching(true);
                weapon.Attack();
            }
            else
            {
                SetCatching(false);
                transform.position = Vector3.MoveTowards(transform.position, goal, m_speed * Time.deltaTime);
            }
        }

        protected override void OnDeath()
        {
            SetCatching(false);
            Messenger.Broadcast<EnemyControl>(EventID.EnemyEvent.deadEnemy, this);
            Destroy(gameObject);
        }

        private void SetCatching(bool isCatching)
        {
            if (m_isCatching != isCatching)
            {
                m_isCatching = isCatching;
                // Null goes out only when no other enemy still holds the target.
                if (isCatching || !FindObjectsOfType<EnemyControl>().Any(x => x.m_isCatching))
                {
                    Messenger.Broadcast<Transform>(EventID.EnemyEvent.playerCaught, isCatching ? transform : null);
                }
            }
        }
    }
}
