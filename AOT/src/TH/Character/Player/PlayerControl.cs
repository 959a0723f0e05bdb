/*
 * Wires the player to the Messenger input events while enabled and acts on them each frame. Update
 * moves through CharMotor and, while the fire flag is set and the motor is not stopped, attacks
 * with the inventory's equipped weapon; reload, weapon change and grenade events act on the same
 * inventory. Death clears firing and broadcasts preLose, and the revive event refills hp through
 * CharStatus.
 */
using System.Collections.Generic;
using UnityEngine;
using Character;
using TH.Inventory;
using TH.Inventory.Weapon;

namespace TH.Character.Player
{
    /// <summary>
    /// The player, driven by the input events: moves, aims, fires while fire is held, reloads,
    /// changes weapon and throws grenades; at death it asks to be revived.
    /// </summary>
    public class PlayerControl : CharControl
    {
        [SerializeField]
        private CharMotor m_charMotor = new CharMotor();
        [SerializeField]
        private CharAnimator m_charAnimator = new CharAnimator();
        [SerializeField]
        private Granate m_granate;

        /// <summary>
        /// Set by the fire event on press and on release; Attack is called every frame between
        /// them.
        /// </summary>
        private bool m_isFiring;

        #region Property
        public CharMotor charMotor { get { return m_charMotor; } }
        public CharAnimator charAnimator { get { return m_charAnimator; } }
        #endregion

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            m_charMotor.Init(transform);
            m_charAnimator.Init(GetComponentInChildren<Animator>());
        }

        private void OnEnable()
        {
            // Each handler is removed with the same delegate in OnDisable, so a disabled player
            // receives no input events.
            Messenger.AddListener<Vector3>(EventID.InputEvent.direction, m_charMotor.SetDirection);
            Messenger.AddListener<Vector3>(EventID.InputEvent.turnDir, m_charMotor.SetLookDirection);
            Messenger.AddListener<bool>(EventID.InputEvent.fire, FireEvent);
            Messenger.AddListener(EventID.InputEvent.reload, ReloadEvent);
            Messenger.AddListener(EventID.InputEvent.changeWeapon, ChangeWeaponEvent);
            Messenger.AddListener(EventID.InputEvent.throwGrenade, ThrowGrenadeEvent);
            Messenger.AddListener(EventID.GameEvent.revive, ReviveEvent);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<Vector3>(EventID.InputEvent.direction, m_charMotor.SetDirection);
            Messenger.RemoveListener<Vector3>(EventID.InputEvent.turnDir, m_charMotor.SetLookDirection);
            Messenger.RemoveListener<bool>(EventID.InputEvent.fire, FireEvent);
            Messenger.RemoveListener(EventID.InputEvent.reload, ReloadEvent);
            Messenger.RemoveListener(EventID.InputEvent.changeWeapon, ChangeWeaponEvent);
            Messenger.RemoveListener(EventID.InputEvent.throwGrenade, ThrowGrenadeEvent);
            Messenger.RemoveListener(EventID.GameEvent.revive, ReviveEvent);
        }

        private void Update()
        {
            if (isDead)
            {
                return;
            }
            m_charMotor.Move(Time.deltaTime);
            // Nothing fires while the motor is stopped, even with fire held.
            if (m_isFiring && !m_charMotor.isStopped)
            {
                inventory.weaponEquipped.Attack();
            }
        }
        #endregion

        protected override void OnDeath()
        {
            // Cleared so a revived player does not keep firing from a press made before death.
            m_isFiring = false;
            Messenger.Broadcast(EventID.GameEvent.preLose);
        }

        #region Events
        private void FireEvent(bool isFiring)
        {
            m_isFiring = isFiring;
        }

        private void ReloadEvent()
        {
            GunWeapon gun = inventory.weaponEquipped as GunWeapon;
            if (gun != null)
            {
                gun.Reload();
            }
        }

        /// <summary>
        /// The weapon after the equipped one, in the order they were added.
        /// </summary>
        private void ChangeWeaponEvent()
        {
            List<AWeapon> weapons = inventory.GetWeapons();
            if (weapons.Count > 0)
            {
                // Example: with three weapons and index 2 equipped, the choice wraps to 0; an
                // equipped weapon missing from the list gives IndexOf -1 and picks 0.
                inventory.EquipItem(weapons[(weapons.IndexOf(inventory.weaponEquipped) + 1) % weapons.Count]);
            }
        }

        /// <summary>
        /// Throws one grenade of the equipped stock, from the player along its facing; the stock is
        /// the in-game item's and is not saved.
        /// </summary>
        private void ThrowGrenadeEvent()
        {
            Item granade = inventory.granadeEquipped;
            GunWeapon gun = inventory.weaponEquipped as GunWeapon;
            // A grenade needs a live player, a grenade item with at least one in stock and a gun
            // equipped.
            if (isDead || granade == null || granade.stock < 1f || gun == null)
            {
                return;
            }
            Granate shot = Instantiate(m_granate, transform.position, transform.rotation);
            shot.Init(gun);
            shot.Fire();
            granade.stock--;
            // Announces the count left after the decrement, e.g. 3 becomes 2.
            Messenger.Broadcast<float>(EventID.WeaponEvent.granadeAvailable, granade.stock);
        }

        private void ReviveEvent()
        {
            // AddHp clamps, so adding hpMax fills hp from any value; example with a maximum of
            // 200: 0 becomes 200.
            charStatus.AddHp(charStatus.hpMax);
        }
        #endregion
    }
}
