/*
 * Pickup that, for a collider tagged Player, refills cartridges for every weapon in its
 * PlayerInventory and destroys itself.
 */
using UnityEngine;
using TH.Character.Player;

public class AmmoPickup : PickupBase {

    protected override void Joined (Collider collider) {
        if (collider.tag.Equals ("Player")) {
            collider.gameObject.GetComponent<PlayerInventory> ().AddCartridgeAllWeapom ();

            Destroy (gameObject);
        }
    }
}
