/*
 * Grenade bullet: Fire pushes it forward with an impulse of _speed and starts a fuse of
 * m_timeToExplosive seconds, after which it plays a random explosion clip, broadcasts "exEf" and
 * calls the inherited Exploit.
 */
using UnityEngine;
using System.Collections;
using TH.Inventory.Weapon;

public class Granate : AExplosive {

   [SerializeField]
   private float m_timeToExplosive;
   [SerializeField]
   private Rigidbody m_rigidBody;
   [Header ("Sound Effects")]
   [SerializeField]
   private AudioSource m_audioSource;
   [SerializeField]
   private AudioClip[] m_explosionSound;

   public override void Init (GunWeapon owner) {
      base.Init (owner);
      // Stops the thrown grenade from colliding with its owner's collider.
      Physics.IgnoreCollision (owner.GetComponent<Collider> (), _colliderBullet);
   }

   public override void Fire () {
      base.Fire ();

      m_rigidBody.AddForce (transform.forward * _speed, ForceMode.Impulse);

      StartCoroutine (WaitToExploit ());
   }

   private IEnumerator WaitToExploit () {
      yield return new WaitForSeconds (m_timeToExplosive);
      // PlayClipAtPoint plays from its own temporary source, so the sound outlives the Destroy in
      // Exploit.
      PlayExplosionSound ();

      Messenger.Broadcast ("exEf");
      Exploit ();
   }

   public void PlayExplosionSound () {
      AudioSource.PlayClipAtPoint (m_explosionSound[UnityEngine.Random.Range (0, m_explosionSound.Length)], transform.position);
   }
}
