/*
 * Narrows the enemy-death mission to kills made while the player's equipped weapon has the
 * configured type.
 */
using TH.Character.Enemy;
using TH.Inventory.Weapon;
using Character;

public class DeathEnemyWithWeaponMission : DeathEnemyMission
{
    [UnityEngine.SerializeField]
    public WeaponType m_weaponType;

    private CharControl m_playerControl;
    protected CharControl playerControl
    {
        get
        {
            // Fetched lazily from the game rules and cached after the first non-null result.
            if (m_playerControl == null)
                m_playerControl = AGameRules.Instance.player;
            return m_playerControl;
        }
    }

    protected override void DeadEnemyEvent(EnemyControl enemy)
    {
        if (playerControl == null)
            return; //Comprobación por si se mueren al mismo tiempo el player y un enemigo Ej.QuemadoraDeVida
        if (playerControl.inventory.weaponEquipped.weaponType == m_weaponType)
        {
            base.DeadEnemyEvent(enemy);
        }
    }

    public override bool CheckConditionAvailable()
    {
        // Available when the player owns any weapon of the type, equipped or not; the base
        // enemy-id check is not applied here.
        return playerControl.inventory.GetWeapons().Exists(x => x.weaponType == m_weaponType);
    }
}
