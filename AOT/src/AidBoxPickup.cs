/*
 * Pickup that heals a Player-tagged collider and then destroys itself; other colliders leave it in
 * place.
 */
using UnityEngine;
using Character;

public class AidBoxPickup : PickupBase {
    [SerializeField]
    private float m_percentageToHeal;

    protected override void Joined (Collider collider) {
        if (collider.tag.Equals ("Player")) {
            CharControl charControl = collider.gameObject.GetComponent<CharControl> ();
            // The factor is a fraction of max HP: 0.25 with hpMax 200 adds 50.
            charControl.charStatus.AddHp (charControl.charStatus.hpMax * m_percentageToHeal);

            Destroy (gameObject);
        }
    }
}
