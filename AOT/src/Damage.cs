/*
 * Applies one hit from an attacker to a target: weapon damage, reduced by the target's defense,
 * and then an optional skill effect. Execute returns false only when there is no target. The
 * skill's GameObject is destroyed when the target rejects it or its effects fail.
 */
using Character;
using UnityEngine;

public class Damage
{
    private CharControl m_affecter;
    private CharControl m_affected;
    private TH.Inventory.Item m_item;
    private Skills.Skill m_skill;

    public Damage(CharControl affecter, CharControl affected, TH.Inventory.Item item, Skills.Skill skill)
    {
        this.m_affecter = affecter;
        this.m_affected = affected;
        this.m_item = item;
        this.m_skill = skill;
    }

    public bool Execute()
    {
        if(this.m_affected == null)
            return false;
  
        if(this.m_affected != null)
        {
            if(this.m_item != null)
            {
                TH.Inventory.Weapon.AWeapon weapon = this.m_item as TH.Inventory.Weapon.AWeapon;
                // The attacker's stats scale the weapon's power before the target's defense is
                // applied in the final formula.
                float damage = this.m_affecter.charStat.CalculateDamage(weapon.power);
                float defense = this.m_affected.charStat.GetDefense();
                this.m_affected.ReciveDamage(CalculatorUtils.CalculeDamageFinal(damage, defense));
            }

            // Skills that are already active are skipped.
            if(this.m_skill != null && !this.m_skill.isActive)
            {
                // A null from AddSkill means the target did not take the skill, so the skill
                // object is discarded.
                if(this.m_affected.AddSkill(this.m_skill, false) == null)
                    Object.Destroy(this.m_skill.gameObject);
                else
                {
                    this.m_skill.Init(this.m_affecter);
                    // Init binds the attacker first; a null result here undoes the AddSkill.
                    if(this.m_skill.ApplyEffects(this.m_affected) == null)
                    {
                        this.m_affected.RemoveSkill(this.m_skill,false);
                        Object.Destroy(this.m_skill.gameObject);
                    }
                }
            }
        }

        return true;
    }
}
