/*
 * Creates skills from the skill database, where the looked-up id is the skill id plus its level.
 * The public overload also initialises the skill for a character and adds it to that character.
 * ReplaceSkill removes and destroys a character's existing skill before creating a new one.
 */
using UnityEngine;
using Character;
using Skills;
using TH.DAO;

public class SkillCreator
{
	private static Skill CreateSkill(int skillId)
	{
		Skill result = null;

        SkillData data = ScriptableObjectSingleton<SkillDataBase>.Instance.GetDataById(skillId);
        if (data != null)
        {
            result = MonoBehaviour.Instantiate(data.skill);
        }

		return result;
	}

	public static Skill CreateSkill( int skillId, int level, CharControl charOnwer )
	{
		// For example, skill 2070 at level 0 looks up 2070. An id missing from the database
		// returns null and nothing is added.
		Skill resultSkill = CreateSkill(skillId + level);
		if (resultSkill != null)
		{
			resultSkill.Init(charOnwer);
			charOnwer.AddSkill( resultSkill, true );
        }

		return resultSkill;
	}

	public static Skill ReplaceSkill( int skillId, int level, int skillIdToReplace, int levelToReplace, CharControl charOwner)
	{
		// Finds the current skill by id plus level. Its GameObject is destroyed only when the
		// removal returns a skill, and the new skill is created in either case.
		Skill resultSkill = charOwner.RemoveSkill(charOwner.GetSkill(skillId + level), false);
		if(resultSkill != null)
		{
			MonoBehaviour.Destroy( resultSkill.gameObject );
		}

		return CreateSkill( skillIdToReplace, levelToReplace, charOwner );
	}
}
