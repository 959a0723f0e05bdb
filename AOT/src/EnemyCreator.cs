/*
 * Builds enemy instances by id from the enemy database. Each one gets a skill effect whose defense
 * and attack-power values come from the current game statistics, plus one inventory item.
 * CreateEnemy maps four known ids to their builders and returns null for any other id.
 */
using UnityEngine;
using Skills;
using TH.DAO;
using TH.Character.Enemy;

public class EnemyCreator
{
	private static EnemyControl CreateInternalEnemy(int enemyId)
	{
		EnemyControl result = null;
        result = MonoBehaviour.Instantiate(ScriptableObjectSingleton<EnemyDataBase>.Instance.GetDataById(enemyId).enemy);

		// Level 0 makes SkillCreator look up id 2070 + 0. The skill is attached to the enemy and
		// returns null when the database has no such entry.
		Skill skillEffect = SkillCreator.CreateSkill(2070, 0, result);
		if (skillEffect != null)
		{
			// condicion cuando corre la escena en forma aislada
			if( AGameRules.Instance != null )
			{
				// The multipliers overwrite the skill's function values before ApplyEffects, so
				// they must be set first. Without a rules instance, the skill's own values are
				// applied.
				skillEffect.GetFunction(Stats.Stat.defense).value = AGameRules.Instance.gameStatistics.enemyDefenseMultiplier;
				skillEffect.GetFunction(Stats.Stat.attackPower).value = AGameRules.Instance.gameStatistics.enemyPowerAtkMultiplier;
			}

			skillEffect.ApplyEffects(result);
		}

		return result; 
	}

	public static EnemyControl CreateEnemy( int enemyId )
	{
		switch( enemyId )
		{
		case 11000: // joker
			return CreateJoker();

		case 11001: // crawler
			return CreateCrawler ();

        case 11003: // crawler boss
            return CreateCrawlerBoss();

        case 11002: // scrake
			return CreateScrake ();

		default:
			return null;
		}
	}

	public static EnemyControl CreateJoker()
	{
		EnemyControl newEnemy = CreateInternalEnemy( 11000 );
		
		// Inventory
		ItemCreator.CreateItem( 106, 1, newEnemy );

		return newEnemy;
	}

	public static EnemyControl CreateCrawler()
	{
		EnemyControl newEnemy = CreateInternalEnemy( 11001 );
		
		// Inventory
		ItemCreator.CreateItem( 104, 1, newEnemy );
		
		return newEnemy;
	}

	public static EnemyControl CreateScrake()
	{
		EnemyControl newEnemy = CreateInternalEnemy( 11002 );
		
		// Inventory
		ItemCreator.CreateItem( 104, 1, newEnemy );
		
		return newEnemy;
	}

	public static EnemyControl CreateCrawlerBoss()
	{
		EnemyControl newEnemy = CreateInternalEnemy( 11003 );
		
		// Inventory
		ItemCreator.CreateItem( 104, 1, newEnemy );
		
		return newEnemy;
	}
}
