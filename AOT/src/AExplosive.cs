/*
 * Bullet that, on Exploit, deals the inherited _power to each IReciveDamage component found on
 * colliders within m_radiusExplosion, spawns the explosion particle and destroys itself;
 * subclasses reach the bullet collider through _colliderBullet.
 */
using System.Collections.Generic;
using UnityEngine;
using TH.Inventory.Weapon;

public class AExplosive : ABullet {
   [SerializeField]
   private float m_radiusExplosion;
   [SerializeField]
   private GameObject m_explosionParticle;

   [SerializeField]
   private Collider m_colliderBullet;

   #region Property
   protected Collider _colliderBullet { get { return m_colliderBullet; } }
   #endregion

   public virtual void Exploit () {
      // Receivers with several colliders in range take damage once.
      Collider[] colliders = Physics.OverlapSphere (transform.position, m_radiusExplosion);
      List<IReciveDamage> damaged = new List<IReciveDamage> ();

      for (int i = 0; i < colliders.Length; i++) {
         IReciveDamage reciveDamage = colliders[i].GetComponent<IReciveDamage> ();

         if (reciveDamage != null && !damaged.Contains (reciveDamage)) {
            damaged.Add (reciveDamage);
            reciveDamage.ReciveDamage (_power);
         }
      }

      // The particle is spawned before Destroy, 0.2 units above the bullet and turned -90 degrees
      // about X.
      Instantiate (m_explosionParticle, transform.position + Vector3.up * 0.2f, Quaternion.Euler (-90, 0f, 0f));
      Destroy (gameObject);
   }
}
