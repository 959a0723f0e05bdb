/// <summary>
/// Holds the string keys that Messenger broadcasts and listeners are matched on, grouped by area:
/// player, enemy, input, weapon, horde flow, game state, user settings, missions and tutorial. A
/// broadcaster and its listeners reach each other only by using the same key. AGameRules, for
/// example, broadcasts and listens on deadEnemy, addCoins and the horde counts.
/// </summary>
public class EventID
{
	public class PlayerEvent
	{
		public const string currentWeapon = "cuWe";
		public const string life = "li";
		public const string expUpdate = "adEx";
		public const string levelUp = "leUp";
	}

	public class EnemyEvent
	{
		public const string playerCaught = "plca";
		/// <summary>
		/// Carries the dead EnemyControl; AGameRules counts the kill and grants its rewards.
		/// </summary>
		public const string deadEnemy = "enDe";
		public const string createdEnemy = "enCr";
	}

	public class InputEvent
	{
		public const string fire = "fiIn";
		public const string throwGrenade = "thGr";
		public const string reload = "reIn";
		public const string direction = "di";
		public const string turnDir = "td";
		public const string changeWeapon = "cnw";
		public const string currentTargetEnemy = "cuTaEn";
	}

	public class WeaponEvent
	{
		public const string ammoCartridgeAvailable = "amClAv";
		public const string ammoAvailable = "amAv";
		public const string grenadeExplosion = "exEf";
		public const string granadeAvailable = "grAv";
	}

	public class InGameEvent
	{
		/// <summary>
		/// AGameRules sends the current horde's enemy total with this key.
		/// </summary>
		public const string numberEnemiesHorde = "nuEnHo";
		/// <summary>
		/// The total horde count; the current horde number goes under numberCurrentHordes.
		/// </summary>
		public const string numberHordes = "nuHo";
		public const string numberCurrentHordes = "nuCuHo";
		public const string hordefinished = "hoFi";
		public const string startNextHorde = "neHo";
		/// <summary>
		/// Carries the whole seconds left, sent from the countdown value down to 0.
		/// </summary>
		public const string timeForNextHorde = "tifoneho";
		public const string storeEnter = "stEn";
		public const string storeExit = "stEx";
		/// <summary>
		/// The addCoins and addExperience payloads are the amounts after the game-statistics
		/// multipliers.
		/// </summary>
		public const string addCoins = "adCoEnDe";
		public const string addExperience = "adExIg";
	}

	public class GameEvent 
	{
		public const string start = "sta";
		public const string lose = "lo";
        public const string preLose = "prLo";
		public const string win = "win";
		public const string revive = "re";
		public const string restart = "res";
		public const string cancel = "canGa";
		public const string continueGame = "coGa";
		public const string pauseGame = "paGa";
	}

	/// <summary>
	/// These keys are static fields rather than const, so unlike the other groups they can be
	/// reassigned at run time.
	/// </summary>
	public class UserSetting
	{
		public static string characterDataUpdate = "chDaUp";
		public static string itemDataUpdate = "itDaUp";
		public static string skillDataUpdate = "skDaUp";
		public static string experienceDataUpdate = "exDaUp";
		public static string levelDataUpdate = "leDaUp";
	}

	public static class Mission
	{
		public const string complete = "miCo";
		public const string step = "obSt";
		public const string start = "stMi";
		public const string cancel = "caMi";
	}

	public static class Tutorial
	{
		public const string tutorialStepChanged = "tuStChTu";
	}
}
