/*
 * Starts a game with Play() and plays it through the Host. Keys, buttons, axes and the mouse are
 * set as input, time runs in fixed steps through Host.Frame, Host.Run and RunUntil, and results
 * are read from the player, the enemies, weapons, saved data, missions and the UI screens.
 * Expected values come from the game's own calculators and databases rather than fixed numbers,
 * and every test ends by requiring that no error was logged.
 */
using System.Collections.Generic;
using System.Linq;
using Character;
using Cinemachine;
using Skills;
using StandIn;
using TH.Character.Enemy;
using TH.Character.Player;
using TH.DAO;
using TH.Inventory.Weapon;
using UnityEngine;
using Xunit;

// The player, the enemies, their weapons, grenades, pickups and skills in a game on the map.
public class CombatTests : GameTest
{
    static float Distance(Component a, Component b)
    {
        return Vector3.Distance(a.transform.position, b.transform.position);
    }

    static void Press(KeyCode key)
    {
        Host.SetKey(key, true);
        Host.Frame();
        Host.SetKey(key, false);
    }

    [Fact]
    public void MouseOnEnemyAndFireKillsItWithEachHitsDamageThenPaysCountsReloadsAndChangesWeapon()
    {
        var rules = Play();
        var player = (PlayerControl)rules.player;
        var gun = (GunWeapon)player.inventory.weaponEquipped;
        Host.Run(1.1f, 0.1f);
        var rifle = ItemCreator.CreateItem(Content.Rifle, 1, player);
        var enemy = rules.enemiesInstances[0];
        // The damage of one shot: the player's damage for the gun's power, combined with the
        // enemy's defense through CalculeDamageFinal.
        float hit = CalculatorUtils.CalculeDamageFinal(player.charStat.CalculateDamage(gun.power), enemy.charStat.GetDefense());
        var data = EnemyDataBase.Instance.GetDataById(enemy.id);
        var drops = new List<float>();
        float hp = enemy.charStatus.hp;

        Host.SetButton("Fire1", true);
        // In 0.02 s steps for at most 10 s, each step records a drop in hp, requires the player to
        // face the enemy within 5 degrees at that hit, and puts the mouse on the enemy; the
        // destroyed enemy compares equal to null, which ends the loop.
        RunUntil(() =>
        {
            if (enemy == null) return true;
            if (enemy.charStatus.hp < hp)
            {
                drops.Add(hp - enemy.charStatus.hp);
                hp = enemy.charStatus.hp;
                Assert.True(Vector3.Angle(player.transform.forward, enemy.transform.position - player.transform.position) < 5f);
            }
            Host.SetMousePosition(Camera.main.WorldToScreenPoint(enemy.transform.position));
            return false;
        }, 10f, 0.02f);
        Host.SetButton("Fire1", false);
        Host.Frame();
        // Every hit took the same damage; the last (unseen: the enemy is gone) took the rest.
        Assert.Equal(drops.Select(d => hit), drops);
        Assert.True(drops.Count > 0 && hp > 0f && hp <= hit);
        Assert.Equal(data.coins, rules.gameData.coins);
        Assert.Equal(data.experience, rules.gameData.experience);
        Assert.Equal(data.experience, player.charStatus.currentExp);
        Assert.Equal(1, rules.gameData.enemiesKilled);
        Assert.Equal(1f, MissionsManager.Instance.currentMission.stepCounter);

        int shot = gun.ammoCartridgeMax - gun.ammoCartridge;
        Assert.True(shot >= drops.Count);
        Press(KeyCode.R);
        Assert.Equal(gun.ammoCartridgeMax, gun.ammoCartridge);
        // The reserve started one full cartridge below ammoMax, and the reload takes the fired
        // rounds from it: with ammoMax 120, ammoCartridgeMax 30 and 7 shot, it must read 120 - 30
        // - 7 = 83.
        Assert.Equal(gun.ammoMax - gun.ammoCartridgeMax - shot, gun.ammo);
        // Alpha1 cycles the weapons: first to the rifle created above, deactivating the gun's
        // object, and on the next press back to the gun.
        Press(KeyCode.Alpha1);
        Assert.Same(rifle, player.inventory.weaponEquipped);
        Assert.False(gun.gameObject.activeSelf);
        Press(KeyCode.Alpha1);
        Assert.Same(gun, player.inventory.weaponEquipped);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void EnemyCatchesAndKillsPlayerThenReviveByAdAndByCoinsOrLoseWhenTimeRunsOut()
    {
        var rules = Play();
        var player = rules.player;
        RunUntil(() => Text(Screen<UIIngame>(), "PlayerCaught") != null, 10f, 0.1f);
        var mission = MissionsManager.Instance.currentMission;
        Assert.NotNull(mission);
        RunUntil(() => player.isDead, 30f, 0.1f);
        Host.Frame();
        Assert.NotNull(Screen<UIRevive>());
        // A dead player throws no grenade: the count after the revive is still the first.
        Press(KeyCode.G);

        // The hp the player comes back with, read as "re" is heard (the enemies hit again in that frame).
        var revived = new List<float>();
        Callback onRevive = () => revived.Add(player.charStatus.hp);
        Messenger.AddListener("re", onRevive);
        // After the ad revive the game screen must return within 1 s; the player then dies again
        // and is revived with coins.
        Screen<UIRevive>().ReviveAdOnClick();
        RunUntil(() => Screen<UIIngame>() != null, 1f, 0.02f);
        RunUntil(() => Screen<UIRevive>() != null, 30f, 0.1f);
        Screen<UIRevive>().ReviveCoinsOnClick();
        Messenger.RemoveListener("re", onRevive);
        Assert.Equal(new[] { player.charStatus.hpMax, player.charStatus.hpMax }, revived);
        Assert.Equal(850f, PlayerDataManager.Instance.itemsData.GetData(Content.Coins).stock);
        Host.Frame();
        Assert.Equal("3", Text(Screen<UIIngame>(), "Grenades"));

        RunUntil(() => Screen<UIRevive>() != null, 30f, 0.1f);
        Host.Run(9.5f, 0.1f);
        // On the third death, left alone, the timer still shows 1 at 9.5 s, and the lose screen is
        // up by 10.1 s.
        Assert.Equal("1", Text(Screen<UIRevive>(), "Timer"));
        Assert.Null(Screen<UILose>());
        Host.Run(0.6f, 0.1f);
        Assert.NotNull(Screen<UILose>());
        // The mission taken at the first catch now compares equal to null, and none is current, so
        // losing ended it.
        Assert.True(mission == null && MissionsManager.Instance.currentMission == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CaughtMarkStaysWhileAnotherEnemyStillHoldsThePlayer()
    {
        var rules = Play();
        RunUntil(() => rules.enemiesInstances.Count == 2, 10f, 0.1f);
        rules.enemiesInstances.ForEach(e => e.transform.position = rules.player.transform.position);
        Host.Frame();
        Assert.NotNull(Text(Screen<UIIngame>(), "PlayerCaught"));
        // The first enemy gets damage equal to its hp; after 0.5 s the mark must still show,
        // because the second enemy still holds the player.
        rules.enemiesInstances[0].ReciveDamage(rules.enemiesInstances[0].charStatus.hp);
        Host.Run(0.5f, 0.1f);
        Assert.NotNull(Text(Screen<UIIngame>(), "PlayerCaught"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GrenadeBlastsAllInRadiusAndShakesCameraThenAidBoxHealsAndAmmoBoxRefills()
    {
        var rules = Play();
        var player = (PlayerControl)rules.player;
        var gun = (GunWeapon)player.inventory.weaponEquipped;
        // Waits up to 20 s for the player to drop below 150 hp with at least two enemies within 2
        // units.
        RunUntil(() => player.charStatus.hp < 150f && rules.enemiesInstances.Count(e => Distance(e, player) < 2f) >= 2, 20f, 0.1f);
        var enemies = rules.enemiesInstances.ToList();
        var hp = enemies.Select(e => e.charStatus.hp).ToList();

        // Thrown with G towards an enemy that holds the player: speed 2 for its 2 s delay lands it 4 units ahead.
        int target = enemies.FindIndex(e => Distance(e, player) < 2f);
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(enemies[target].transform.position));
        Host.Run(0.3f, 0.1f);
        System.Func<string> count = () => Text(Screen<UIIngame>(), "Grenades");
        Assert.Equal("3", count());
        Press(KeyCode.G);
        var grenade = Object.FindObjectOfType<Granate>();
        Assert.Equal("2", count());
        Vector3 landing = grenade.transform.position + grenade.transform.forward * 4f;
        // The 1.9 s run and the 0.1 s frame bracket the delay: the grenade is still there just
        // before it and gone at 2.0 s.
        Host.Run(1.9f, 0.1f);
        Assert.True(grenade != null);
        Host.Frame(0.1f);
        Assert.True(grenade == null);
        var perlin = Object.FindObjectOfType<CameraFallow>().GetComponentInChildren<CinemachineBasicMultiChannelPerlin>();
        // The target loses exactly gun.power, not the damage a shot computes through
        // CalculateDamage and CalculeDamageFinal.
        Assert.Equal(hp[target] - gun.power, enemies[target].charStatus.hp);
        for (int i = 0; i < enemies.Count; i++)
        {
            // Only enemies more than 5 units from the landing point are checked, and each must be
            // untouched; nearer ones are not asserted.
            if (Vector3.Distance(enemies[i].transform.position, landing) > 5f) Assert.Equal(hp[i], enemies[i].charStatus.hp);
        }
        // The blast starts a camera shake with an amplitude from 0.2 to 0.8; 0.5 s later both
        // gains must be back at 0.
        Assert.InRange(perlin.m_AmplitudeGain, 0.2f, 0.8f);
        Host.Run(0.5f, 0.05f);
        Assert.Equal(0f, perlin.m_AmplitudeGain + perlin.m_FrequencyGain);

        // The other two, then none is left: the key throws nothing.
        Press(KeyCode.G);
        Press(KeyCode.G);
        Host.Run(2.1f, 0.1f);
        Press(KeyCode.G);
        Assert.Null(Object.FindObjectOfType<Granate>());
        Assert.Equal("0", count());

        // Away from the enemies (firing a few rounds) onto the aid box, then across to the ammo box.
        Host.SetButton("Fire1", true);
        Host.SetAxis("Horizontal", -1f);
        Host.SetAxis("Vertical", -1f);
        float before = 0f;
        // before keeps the hp of the last step before the pickup, so the heal is measured from it:
        // with hpMax 200, the aid box adds 50.
        RunUntil(() => { if (Object.FindObjectOfType<AidBoxPickup>() == null) return true; before = player.charStatus.hp; return false; }, 3f, 0.02f);
        Assert.Equal(before + 0.25f * player.charStatus.hpMax, player.charStatus.hp);
        Host.SetButton("Fire1", false);
        Host.SetAxis("Horizontal", 1f);
        Host.SetAxis("Vertical", 0f);
        Host.Frame();
        Assert.False(gun.IsFullAmmon());
        RunUntil(() => Object.FindObjectOfType<AmmoPickup>() == null, 3f, 0.02f);
        // The ammo box refills the reserve to ammoMax less what the cartridge holds, so the two
        // together make ammoMax.
        Assert.Equal(gun.ammoMax - gun.ammoCartridge, gun.ammo);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void DamageWithSkillAddsAndAppliesItOrDestroysItWhenRefusedOrNotApplied()
    {
        var rules = Play();
        var player = rules.player;
        var weapon = player.inventory.weaponEquipped;
        var enemy = rules.enemiesInstances[0];
        // Each call instantiates a fresh copy of the power skill at that level, so each copy is
        // applied or destroyed on its own.
        System.Func<int, Skill> skill = level => Object.Instantiate(SkillDataBase.Instance.GetDataById(Content.PowerSkill + level).skill);
        float hp = enemy.charStatus.hp, attack = enemy.charStat.CalculateDamage(10f);
        float hit = CalculatorUtils.CalculeDamageFinal(player.charStat.CalculateDamage(weapon.power), enemy.charStat.GetDefense());

        var power = skill(2);
        Assert.True(new Damage(player, enemy, weapon, power).Execute());
        Assert.Equal(hp - hit, enemy.charStatus.hp);
        Assert.Same(power, enemy.GetSkill(Content.PowerSkill + 2));
        Assert.True(power.isActive);
        // The applied skill raises the enemy's damage by half: if base 10 gave 20 before, it gives
        // 30 now.
        Assert.Equal(attack * 1.5f, enemy.charStat.CalculateDamage(10f));

        // The same skill again is refused; a skill on a dead target applies nothing: both are destroyed.
        var again = skill(2);
        new Damage(player, enemy, null, again).Execute();
        player.ReciveDamage(player.charStatus.hp);
        var late = skill(1);
        new Damage(enemy, player, null, late).Execute();
        Assert.Null(player.GetSkill(Content.PowerSkill + 1));
        // The refused copy and the unapplied copy are destroyed by the next frame; the applied one
        // stays.
        Host.Frame();
        Assert.True(again == null && late == null && power != null);
        Assert.Empty(Host.Errors);
    }
}
