/*
 * Register fills the static prefabs and settings, registers each database as a resource and hands
 * Host a builder for each scene; the builders wire new scene objects to those statics. Components
 * get their serialized fields through Add and Set, which take name, value pairs, so a renamed
 * field must be renamed here too. Order matters: s_Icon and granate exist before RegisterDatabases
 * uses them, the databases are registered before the screens read ItemDataBase.Instance, and
 * s_Notification exists before the inventory screens that reference it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Multilanguage.Components.UI;
using Skills;
using StandIn;
using Stats;
using Tayx.Graphy;
using TH.Character.Enemy;
using TH.Character.Player;
using TH.DAO;
using TH.Inventory;
using TH.Inventory.Weapon;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The game's content, built in code as Unity would load it from its scenes and assets: the five databases with their
// prefabs, the screens, and the scenes "1_Load", "2_Home", the maps and "tutorial01". Tests reuse it.
public static class Content
{
    /// <summary>
    /// Item, skill and layer ids shared with the tests; each gun's ammunition record takes its id
    /// plus 100, e.g. Handgun 100 gives 200.
    /// </summary>
    public const int Coins = 15000, LevelPoints = 15001, Handgun = 100, Rifle = 101, Grenades = 102, Shotgun = 103;
    public const int Claws = 104, Knife = 106, StatsSkill = 2070, PowerSkill = 3000, FloorLayer = 8;
    /// <summary>
    /// Each name becomes a horde-game scene and the sceneName of a MapDataBase record, in this
    /// order.
    /// </summary>
    public static readonly string[] Maps = { "map01", "map02" };

    // Prefabs no database holds: the grenade the characters throw and the map's pickups.
    public static Granate granate;
    public static AidBoxPickup aidBox;
    public static AmmoPickup ammoBox;

    /// <summary>
    /// Rebuilt by every Register, so they point at the latest registration's objects.
    /// </summary>
    static Sprite s_Icon;
    static Material s_Gray;
    static List<UIManager.ScreenPrefab> s_Screens;
    static GameSetting[] s_Settings;
    static GameSetting s_Tutorial;
    static AMission[] s_Missions;
    static UINotification s_Notification;

    #region Entry
    // Registers the resources and the scenes with the engine stand-in (again after each Host.Reset).
    public static void Register()
    {
        // Every icon in the content uses this one 4x4 sprite.
        s_Icon = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        s_Gray = new Material(Shader.Find("UI/Grayscale"));
        // Screen<T> appends here; BuildLoad hands the finished list to UIManager.
        s_Screens = new List<UIManager.ScreenPrefab>();
        var go = Host.Prefab("Granate");
        // The granate must exist before RegisterDatabases, since Hero gives it to each player
        // prefab.
        granate = Add<Granate>(go, "m_id", Grenades, "m_speed", 2f, "m_shootingDistance", 10f, "m_timeToExplosive", 2f, "m_radiusExplosion", 3f,
            "m_explosionParticle", Effect("Explosion").gameObject, "m_rigidBody", go.AddComponent<Rigidbody>(), "m_colliderBullet", go.AddComponent<BoxCollider>(),
            "m_audioSource", go.AddComponent<AudioSource>(), "m_explosionSound", new[] { Clip("explosion") });
        RegisterDatabases();
        // Example: Easy, Normal and Hard get multipliers 1, 1.5 and 2; each has two hordes, two
        // Jokers (11000) with one Crawler (11001), then one Scrake (11002) with one CrawlerBoss
        // (11003).
        s_Settings = new[] { GameDifficultyType.Easy, GameDifficultyType.Normal, GameDifficultyType.Hard }
            .Select((d, i) => Setting(d, 1f + 0.5f * i, new[] { 11000, 2, 11001, 1 }, new[] { 11002, 1, 11003, 1 })).ToArray();
        // The tutorial runs one horde: three Jokers and one CrawlerBoss.
        s_Tutorial = Setting(GameDifficultyType.Easy, 1f, new[] { 11000, 3 }, new[] { 11003, 1 });
        // Arguments: id, name, step count and the coins of its prize.
        s_Missions = new AMission[]
        {
            Mission<DeathEnemyMission>(1, "mission_kill_enemies", 5, 100),
            Mission<DeathEnemyWithWeaponMission>(2, "mission_kill_enemies_weapon", 3, 150, "m_weaponType", WeaponType.Handgun)
        };
        aidBox = Pickup<AidBoxPickup>("AidBox", "m_percentageToHeal", 0.25f);
        ammoBox = Pickup<AmmoPickup>("AmmoBox");
        RegisterScreens();
        // The prices the store shows for the coin packs.
        for (int i = 1; i <= 4; i++) Billing.SetPrice("coinspack" + i, "$" + (2 * i - 1) + ".99");

        Host.RegisterScene("1_Load", BuildLoad);
        Host.RegisterScene("2_Home", BuildHome);
        // Each map gets its own lambda that builds a horde game; tutorial01 builds the tutorial
        // variant.
        foreach (string map in Maps) Host.RegisterScene(map, () => BuildGame(false));
        Host.RegisterScene("tutorial01", () => BuildGame(true));
    }

    // Register, then load the boot scene (built at the end of the next frame).
    public static void Boot()
    {
        Register();
        SceneManager.LoadScene("1_Load");
    }
    #endregion

    #region Builders
    static GameObject Go(string name, GameObject parent, bool active = true, float x = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        // worldPositionStays false keeps the local position relative to the parent; y is always 0.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, 0f, z);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Returns the component with its fields set, so it can sit inline in other field lists.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        return Set(go.AddComponent<T>(), fields);
    }

    // Sets serialized fields by name, as Unity's deserializer does.
    static T Set<T>(T target, params object[] fields)
    {
        // Fields come as name, value pairs, so the array needs an even length with the names at
        // even positions.
        for (int i = 0; i < fields.Length; i += 2) Host.SetField(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    static TextMeshProUGUI Text(GameObject parent, string name, string text = "")
    {
        var t = Add<TextMeshProUGUI>(Go(name, parent));
        t.text = text;
        return t;
    }

    // A button or a mark: its label shows (in "show") while it is active.
    static GameObject Button(GameObject parent, string name, bool active = true)
    {
        // The label reads the name in brackets, e.g. [BuyButton].
        var go = Text(parent, name, "[" + name + "]").gameObject;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A text plus a TMPStringSetting on the same object; the revive, shop and inventory labels
    /// start with a {0} pattern.
    /// </summary>
    static TMPStringSetting Label(GameObject parent, string name, string text = "")
    {
        return Text(parent, name, text).gameObject.AddComponent<TMPStringSetting>();
    }

    static AudioClip Clip(string name)
    {
        // A one-second mono clip at 44100 samples per second.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static ParticleSystem Effect(string name)
    {
        // Each call creates a new named prefab holding only the ParticleSystem.
        return Host.Prefab(name).AddComponent<ParticleSystem>();
    }

    static void Box(GameObject go, bool trigger = false, float size = 1f)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = trigger;
        // 2 units high with its center at 1, so the box spans from the object's base up to 2.
        box.size = new Vector3(size, 2f, size);
        box.center = new Vector3(0f, 1f, 0f);
    }

    static void Db<T>(object records) where T : ScriptableObject
    {
        // Example: ItemDataBase is registered under "DAO/ItemDataBase" with its m_data set to the
        // records.
        Host.RegisterResource("DAO/" + typeof(T).Name, Set(ScriptableObject.CreateInstance<T>(), "m_data", records));
    }
    #endregion

    #region Databases
    static void RegisterDatabases()
    {
        // Currency records have no Item prefab, so FirstItems gives them only their start-stock
        // overrides.
        var items = new List<ItemData>
        {
            new ItemData { id = Coins, name = "Coins", icon = s_Icon, itemType = ItemType.currency },
            new ItemData { id = LevelPoints, name = "LevelPoints", icon = s_Icon, itemType = ItemType.currency }
        };
        // All guns share these three effects, in the order Gun reads them: fire, reload, empty.
        var effects = new[] { "Fire", "Reload", "Empty" }.Select(Fx).ToArray();
        // Arguments after the type: price, weight, default, power, fire rate, cartridge size,
        // total ammunition. Only the Handgun is default and free, so FirstItems buys and equips
        // it.
        Gun(items, effects, Handgun, "Handgun", WeaponType.Handgun, 0f, 1f, true, 10f, 0.4f, 12, 60);
        Gun(items, effects, Rifle, "Rifle", WeaponType.Rifle, 600f, 4f, false, 15f, 0.15f, 30, 150);
        Gun(items, effects, Shotgun, "Shotgun", WeaponType.Shotgun, 800f, 4f, false, 40f, 0.8f, 6, 36);
        // A default with stock 3, so a new save starts with three grenades.
        Item<Item>(items, Grenades, "Grenades", ItemType.granade, 100f, 0f, true, 3f);
        // Enemy weapons: FirstItems leaves them unbought whatever their default flag.
        Item<MeleeWeapon>(items, Claws, "Claws", ItemType.enemyWeapon, 0f, 0f, false, 1f, "m_power", 5f, "m_weaponType", WeaponType.Melee, "m_rate", 1f);
        Item<MeleeWeapon>(items, Knife, "Knife", ItemType.enemyWeapon, 0f, 0f, false, 1f, "m_power", 8f, "m_weaponType", WeaponType.Melee, "m_rate", 0.8f);
        Db<ItemDataBase>(items);

        var enemies = new List<EnemyData>();
        // Arguments: id, name, hp, speed, defense, coins, experience.
        Enemy(enemies, 11000, "Joker", 30f, 3f, 1f, 10f, 5f);
        Enemy(enemies, 11001, "Crawler", 20f, 4f, 0f, 8f, 4f);
        Enemy(enemies, 11002, "Scrake", 40f, 2f, 2f, 20f, 10f);
        Enemy(enemies, 11003, "CrawlerBoss", 80f, 2.5f, 2f, 100f, 50f);
        Db<EnemyDataBase>(enemies);

        // Skill 2070 holds the enemies' multipliers; the player's skill has levels 0 to 3 (one record each).
        var skills = new List<SkillData>();
        // Not playable, so FirstSkills leaves it out of the player's list.
        Skill(skills, StatsSkill, 0, false, 1f);
        // Attack multipliers 1, 1.25, 1.5 and 1.75 for levels 0 to 3; the prefabs are Skill3000 to
        // Skill3003 while every record keeps id 3000.
        for (int level = 0; level <= 3; level++) Skill(skills, PowerSkill, level, true, 1f + 0.25f * level);
        Db<SkillDataBase>(skills);

        var characters = new List<CharacterData>();
        // Character 1 is free and first in order, so FirstCharacters buys and equips it; character
        // 2 costs 1500 coins and has a weight limit of 9 against 6.
        Hero(characters, 1, 0f, 6f);
        Hero(characters, 2, 1500f, 9f);
        Db<CharacterDataBase>(characters);

        Db<MapDataBase>(new List<MapData>
        {
            new MapData { name = "city", sceneName = Maps[0], mapIcon = s_Icon },
            new MapData { name = "desert", sceneName = Maps[1], mapIcon = s_Icon }
        });
    }

    /// <summary>
    /// Returns the concrete component so Gun can add effects and a collider to it.
    /// </summary>
    static T Item<T>(List<ItemData> db, int id, string name, ItemType type, float price, float weight, bool isDefault, float stock, params object[] fields)
        where T : Item
    {
        // Every item prefab gets its id, stock, default flag and weight; the extra fields go on
        // afterwards through Set.
        var item = Add<T>(Host.Prefab(name), "m_id", id, "m_stock", stock, "m_isDefault", isDefault, "m_weight", weight);
        db.Add(new ItemData { id = id, name = name, icon = s_Icon, price = price, item = Set(item, fields), itemType = type });
        return item;
    }

    // A gun with its effects, its bullet, and the ammunition record the bullet's id names (its price is a refill's).
    static void Gun(List<ItemData> db, ActionEffect[] effects, int id, string name, WeaponType type, float price, float weight, bool isDefault,
        float power, float rate, int cartridge, int ammoMax)
    {
        // The bullet's id is the ammunition record's id; example: Handgun 100 fires bullet 200.
        var bullet = Add<ABullet>(Host.Prefab(name + "Bullet"), "m_id", id + 100, "m_speed", 30f, "m_shootingDistance", 15f);
        db.Add(new ItemData { id = id + 100, name = name + " ammo", icon = s_Icon, price = 50f, itemType = ItemType.ammo });
        // The reserve m_ammo is ammoMax minus one loaded cartridge: the Handgun holds 12 loaded
        // and 60 - 12 = 48 in reserve.
        var gun = Item<GunWeapon>(db, id, name, ItemType.weapon, price, weight, isDefault, 1f, "m_power", power, "m_weaponType", type, "m_rate", rate,
            "m_bullet", bullet, "m_ammo", ammoMax - cartridge, "m_ammoMax", ammoMax, "m_ammoCartridge", cartridge, "m_ammoCartridgeMax", cartridge);
        Add<GunEffect>(gun.gameObject, "m_fireEffect", effects[0], "m_reloadEffect", effects[1], "m_emptyEffect", effects[2]);
        // A thrown grenade ignores its owner gun's collider (Granate.Init).
        gun.gameObject.AddComponent<BoxCollider>();
    }

    // A sound and a particle burst, played together.
    static ActionEffect Fx(string name)
    {
        var go = Host.Prefab(name + "Effect");
        var sound = Add<AudioEffect>(go, "m_audios", new[] { Clip(name) }, "m_audioSource", go.AddComponent<AudioSource>());
        // The ActionEffect holds the sound and the particle effect as AEffect entries, both built
        // on the same prefab.
        return Add<ActionEffect>(go, "m_effects", new AEffect[] { sound, Add<ParticleEffect>(go, "m_particleBase", Effect(name + "Particles")) });
    }

    static void Enemy(List<EnemyData> db, int id, string name, float hp, float speed, float defense, float coins, float exp)
    {
        // Each enemy prefab is named after the enemy, e.g. Joker.
        var go = Host.Prefab(name);
        var enemy = Add<EnemyControl>(go, "m_id", id, "m_speed", speed);
        // charStatus and charStat are serialized objects inside the component, so Set reaches
        // their private fields directly.
        Set(enemy.charStatus, "m_hpMax", hp);
        Set(enemy.charStat, "m_defense", defense);
        go.AddComponent<CharInventory>();
        Box(go);
        db.Add(new EnemyData { id = id, coins = coins, experience = exp, enemy = enemy });
    }

    static void Skill(List<SkillData> db, int id, int level, bool playable, float attack)
    {
        // The defense function's value is left to its default; only the attack function carries
        // the level's multiplier.
        var functions = new List<StatFunction> { new StatFunction { stat = Stat.defense }, new StatFunction { stat = Stat.attackPower, value = attack } };
        var skill = Add<Skill>(Host.Prefab("Skill" + (id + level)), "m_id", id + level, "m_functions", functions);
        db.Add(new SkillData { id = id, level = level, playable = playable, skill = skill });
    }

    static void Hero(List<CharacterData> db, int id, float price, float weightMax)
    {
        var go = Host.Prefab("Character" + id);
        // Tagged Player; the hero prefabs share hp 200 and differ only in id, price and weight
        // limit.
        go.tag = "Player";
        var player = Add<PlayerControl>(go, "m_id", id, "m_granate", granate);
        Set(player.charStatus, "m_hpMax", 200f);
        Add<PlayerInventory>(go, "m_weightMax", weightMax);
        go.AddComponent<Animator>();
        Add<PlayerEffect>(go, "m_resurrectionEffect", Effect("Resurrection").gameObject);
        Box(go);
        db.Add(new CharacterData { id = id, icon = s_Icon, price = price, playable = true, character = player });
    }

    // One difficulty: hordes given as enemy id, quantity pairs; the multipliers grow with the difficulty.
    static GameSetting Setting(GameDifficultyType difficulty, float multiplier, params int[][] hordes)
    {
        var setting = ScriptableObject.CreateInstance<GameSetting>();
        setting.difficulty = difficulty;
        // All four multipliers take the one value, e.g. 1.5 for Normal.
        setting.gameStatistics = new GameStatistics
        {
            coinsMultiplier = multiplier, expMultiplier = multiplier, enemyDefenseMultiplier = multiplier, enemyPowerAtkMultiplier = multiplier
        };
        // Ids sit at even positions of each pair list; example: the difficulty settings give
        // 11000, 11001, 11002 and 11003, the tutorial 11000 and 11003.
        setting.enemiesGame = hordes.SelectMany(h => h.Where((x, i) => i % 2 == 0)).Distinct().ToList();
        // Each horde gets at most 2 enemies at once and a spawn interval of 1, and its h.Length /
        // 2 pairs become its entries.
        return Set(setting, "m_Hordes", hordes.Select(h => new HordeSetting
        {
            enemyMaxAtOnce = 2,
            timeIntervalSpawn = 1f,
            enemiesInHordes = Enumerable.Range(0, h.Length / 2).Select(i => new HordeSetting.EnemyInHorde { id = h[2 * i], quantity = h[2 * i + 1] }).ToList()
        }).ToList());
    }

    static T Mission<T>(int id, string name, float steps, int coins, params object[] fields) where T : AMission
    {
        // Prize is a non-public nested type, so it is found by reflection and built with its
        // non-public constructor allowed.
        var prize = Set(Activator.CreateInstance(typeof(AMission).GetNestedType("Prize", BindingFlags.NonPublic), true),
            "prizeId", Coins, "prizeDescription", "mission_prize_coins", "quantity", coins);
        // The description key is the name plus _desc, e.g. mission_kill_enemies_desc; extra fields
        // such as m_weaponType are set last.
        return Set(Add<T>(Host.Prefab(name), "m_missionId", id, "m_missionName", name, "m_missionDescription", name + "_desc", "m_stepNumber", steps,
            "m_icon", s_Icon, "m_prize", prize), fields);
    }

    static T Pickup<T>(string name, params object[] fields) where T : PickupBase
    {
        var go = Host.Prefab(name);
        // The pickup box is a trigger, so the player passes through it.
        Box(go, true);
        return Add<T>(go, fields);
    }
    #endregion

    #region Screens
    static T Screen<T>(UIType type, params object[] fields) where T : UIBase
    {
        // The prefab is named after the UIType, e.g. MainMenu.
        var screen = Add<T>(Host.Prefab(type.ToString()), fields);
        s_Screens.Add(new UIManager.ScreenPrefab { type = type, prefab = screen });
        return screen;
    }

    // Tabs that act as a radio group under one parent.
    static UIItemOption[] Options(GameObject parent, params string[] names)
    {
        var group = Go("Tabs", parent);
        return names.Select(n =>
        {
            var tab = Go(n, group);
            // Each tab gets an active mark and an object named Disable.
            return Add<UIItemOption>(tab, "m_objActive", Button(tab, n + "Active"), "m_objDisable", Go("Disable", tab));
        }).ToArray();
    }

    static GameObject[] Panels(GameObject parent, params string[] names)
    {
        // Every panel starts inactive.
        return names.Select(n => Go(n, parent, false)).ToArray();
    }

    static void RegisterScreens()
    {
        // Created first, since Inventory<T> puts it into every inventory screen.
        s_Notification = Add<UINotification>(Host.Prefab("Notification"));
        Set(s_Notification, "m_animator", s_Notification.gameObject.AddComponent<Animator>(), "m_text", Add<StringSetting>(Text(s_Notification.gameObject, "Text").gameObject));

        var menu = Screen<UIMainMenu>(UIType.MainMenu).gameObject;
        Counter(menu);
        var promo = Go("CrossPromotion", menu);
        Add<CrossPromotionPanel>(promo, "m_iconPromotion", Add<Image>(Go("Icon", promo)), "m_promotionPanelAnimator", promo.AddComponent<Animator>());

        // The pre-game panels: 0 difficulty and map, 1 characters, 2 coins shop, 3 weapons, 4 skill level.
        var pre = Screen<UIPreGame>(UIType.PreGame);
        var panels = Panels(pre.gameObject, "Ready", "Characters", "Shop", "Inventory", "Stats");
        Set(pre, "m_panels", panels);
        Counter(pre.gameObject);
        Ready(panels[0]);
        Characters(panels[1]);
        Shop(panels[2]);
        Inventory<UIInventorySelection>(panels[3]);
        var indicators = Go("Indicators", panels[4]);
        // Three indicators, one for each PowerSkill level above 0.
        for (int i = 1; i <= 3; i++) Button(indicators, "Level" + i);
        Add<StatsExtraPanel>(panels[4], "m_statId", PowerSkill, "m_button", Button(panels[4], "AddLevelButton"), "m_indicatorPanel", indicators);

        // Config panels: 0 sound and language, 1 controls, 2 Google Play (UIMainMenu opens it with "index" 2).
        var config = Screen<UIConfig>(UIType.Config);
        var configPanels = Panels(config.gameObject, "General", "Controls", "GooglePlay");
        // The sound toggles call ChangeSFXState and ChangeMusicState on the config screen when
        // switched.
        Set(config, "m_optionsPanel", Options(config.gameObject, "GeneralTab", "ControlsTab", "GooglePlayTab"), "m_panels", configPanels,
            "m_sfxToogle", Toggle(configPanels[0], "Sfx", config, "ChangeSFXState"), "m_musicToogle", Toggle(configPanels[0], "Music", config, "ChangeMusicState"),
            "m_EasyInput", Button(configPanels[1], "EasySelected"), "m_NormalInput", Button(configPanels[1], "NormalSelected"),
            "m_AcceptConsentButton", Button(configPanels[0], "AcceptConsentButton"), "m_RevokeConsentButton", Button(configPanels[0], "RevokeConsentButton"));
        // The language button's label, in the current language.
        Set(Label(configPanels[0], "Language"), "m_id", "global_language_lbl");

        Ingame();
        Screen<UIPause>(UIType.Pause);
        // The revive price label starts as the {0} pattern and the timer as a plain text.
        var revive = Screen<UIRevive>(UIType.Revive);
        Set(revive, "m_reviveAdButton", Button(revive.gameObject, "ReviveAdButton"), "m_reviveCoinsButton", Button(revive.gameObject, "ReviveCoinsButton"),
            "m_priceReviveCoinsText", Label(revive.gameObject, "Price", "{0}"), "m_timerToReviveText", Text(revive.gameObject, "Timer"));
        Results<UIWinner>(UIType.Win);
        Results<UILose>(UIType.Lose);
        Screen<UIRatePopup>(UIType.Rate);
        Screen<UIExitGamePopup>(UIType.ExitGame);
        // Both accept popups get the same title and description labels.
        foreach (UIAcceptGeneric accept in new UIAcceptGeneric[] { Screen<UICoinsEarned>(UIType.CoinsEarned), Screen<UIAcceptGeneric>(UIType.PopupAccept) })
            Set(accept, "m_TitleText", Label(accept.gameObject, "Title"), "m_DescriptionText", Label(accept.gameObject, "Description"));
        var select = Screen<UISelectControl>(UIType.SelectControl);
        Set(select, "m_EasyInput", Button(select.gameObject, "EasySelected"), "m_NormalInput", Button(select.gameObject, "NormalSelected"));
        var loading = Screen<UILoading>(UIType.Loading);
        Set(loading, "m_text", Text(loading.gameObject, "Text", "Loading"));
        Screen<UIGdpr>(UIType.GDPR);
        // The no-coins popup also gets the item database directly.
        var noCoins = Screen<UINoCoins>(UIType.NoCoins, "m_itemDataBase", ItemDataBase.Instance).gameObject;
        // RewardCheck watches the rewarded-ads button with the shared gray material; IAPChecked
        // does the same for the coin packs.
        Add<RewardedChecked>(Go("RewardCheck", noCoins), "m_ObjectActive", true, "m_Object", Button(noCoins, "RewardAdsButton"), "m_GrayScaleMaterial", s_Gray);
        var shop = Screen<UIShopIngame>(UIType.EnveriomentShop).gameObject;
        // The in-game shop reuses the inventory builder, then adds the ammunition panel and buy
        // button its subclass needs.
        var inventory = Inventory<UIInventorySelectionInGame>(Go("Inventory", shop));
        var info = Go("AmmunInfo", inventory.gameObject);
        Set(inventory, "m_infoAmmunPanel", info, "m_reloadPanel", Go("Reload", inventory.gameObject), "m_buyAmmunButton", Button(inventory.gameObject, "BuyAmmunButton"),
            "m_maxAmmunText", Text(info, "MaxAmmun"), "m_currentAmmunText", Text(info, "CurrentAmmun"), "m_priceAmmunText", Text(info, "PriceAmmun"),
            "m_numberAmmunText", Text(info, "NumberAmmun"));
    }

    static void Counter(GameObject parent)
    {
        // Each counter gets the item database and a CoinsText label beside it.
        Add<CoinsCounter>(Go("Coins", parent), "m_itemDataBase", ItemDataBase.Instance, "m_stockCurrency", Text(parent, "CoinsText"));
    }

    // A toggle whose change calls the target's method (a property's setter is "set_" + its name), as a listener set in the editor.
    static Toggle Toggle(GameObject parent, string name, MonoBehaviour target, string method)
    {
        var toggle = Add<Toggle>(Go(name, parent));
        toggle.onValueChanged.AddPersistentListener(target, method);
        return toggle;
    }

    static void Results<T>(UIType type) where T : UIBase
    {
        var screen = Screen<T>(type);
        var go = screen.gameObject;
        Set(screen, "m_enemiesKilled", Text(go, "EnemiesKilled"), "m_coinsObtained", Text(go, "CoinsObtained"), "m_expObtained", Text(go, "ExpObtained"),
            "m_gameTime", Text(go, "GameTime"));
    }

    static void Ready(GameObject panel)
    {
        var names = new[] { "Easy", "Normal", "Hard" };
        // Texts and checks are parallel arrays in the order Easy, Normal, Hard.
        Add<UIReady>(panel, "m_textsDif", names.Select(n => Text(panel, n, n)).ToArray(), "m_checkDif", names.Select(n => Button(panel, n + "Check")).ToArray(),
            "m_colorTextActive", Color.white, "m_colorTextDisable", Color.gray, "m_nameEnveriomentText", Text(panel, "MapName"),
            "m_enveriomentIcon", Add<Image>(Go("MapIcon", panel)));
    }

    static void Characters(GameObject panel)
    {
        // A button prefab with icon, lock and equipped marks, used as the template for the
        // character list.
        var button = Host.Prefab("CharacterButton");
        var entry = Add<UICharacterButton>(button, "m_icon", Add<Image>(Go("Icon", button)), "m_lockIcon", Button(button, "Lock"), "m_selectIcon", Button(button, "Equipped"));
        Add<UICharacterSelection>(panel, "m_buttonBase", entry, "m_content", Add<RectTransform>(Go("Content", panel)), "m_priceText", Text(panel, "Price"),
            "m_selectText", Text(panel, "Selected", "Selected"), "m_buyButton", Button(panel, "BuyButton"), "m_selectButton", Button(panel, "SelectButton"));
    }

    static void Shop(GameObject panel)
    {
        var packs = Go("Packs", panel);
        var fields = new List<object> { "m_itemDataBase", ItemDataBase.Instance };
        // Builds the names m_CoinsPark1Text, m_CoinsPark1PriceText and so on up to pack 4.
        for (int i = 1; i <= 4; i++)
            fields.AddRange(new object[] { "m_CoinsPark" + i + "Text", Label(packs, "Pack" + i, "{0}"), "m_CoinsPark" + i + "PriceText", Label(packs, "Pack" + i + "Price") });
        Add<UIShop>(panel, fields.ToArray());
        Add<IAPChecked>(Go("IapCheck", panel), "m_ObjectActive", true, "m_Object", packs, "m_GrayScaleMaterial", s_Gray);
    }

    static T Inventory<T>(GameObject panel) where T : UIInventorySelection
    {
        var button = Host.Prefab("ItemButton");
        // The item button swaps its background between two sprites, both the shared icon here.
        var entry = Add<UIItemInventoryButton>(button, "m_icon", Add<Image>(Go("Icon", button)), "m_lockIcon", Button(button, "Lock"),
            "m_iconSelected", Button(button, "Equipped"), "m_iconBg", Add<Image>(Go("Bg", button)), "m_selectedIconBg", s_Icon, "m_unselectedIconBg", s_Icon);
        // Weapon, defense and extra tabs, passed in that order to the three tab fields.
        var tabs = Options(panel, "WeaponTab", "DefenseTab", "ExtraTab");
        // One row per UIUpdateItemControl.DataTypeWeapon, in its order.
        var update = Go("UpdateItems", panel);
        foreach (var stat in new[] { "Weight", "Power", "Distance" })
        {
            var row = Go(stat, update);
            // The sibling index gives ids 0 for Weight, 1 for Power and 2 for Distance.
            Add<UIUpdateItem>(row, "m_updateId", row.transform.GetSiblingIndex(), "m_Text", Label(row, "Value", stat + " {0}"));
        }
        var options = Go("OptionsSelect", panel);
        // m_priceText takes an array, here of one text.
        return Add<T>(panel, "m_weaponButton", tabs[0], "m_defenseButton", tabs[1], "m_extraButton", tabs[2], "m_buttonBase", entry,
            "m_content", Go("Content", panel).transform, "m_currentWeightText", Text(panel, "CurrentWeight"), "m_maxWeightText", Text(panel, "MaxWeight"),
            "m_selectButton", Button(options, "SelectButton"), "m_unselectButton", Button(options, "UnselectButton"), "m_buyButton", Button(options, "BuyButton"),
            "m_priceText", new[] { Text(options, "Price") }, "m_optionsSelect", options, "m_uiUpdateItemControl", Add<UIUpdateItemControl>(update),
            "m_nameWeapontext", Text(options, "WeaponName"), "m_UiNotification", s_Notification);
    }

    // The in-game screen with the children UITutorialEasy finds by path, and the tutorial panel it adds.
    static void Ingame()
    {
        var tutorial = Host.Prefab("TutorialPanel");
        var point = Go("PointPanel", tutorial);
        // The move and fire alerts start inactive, each with an Animator on its label.
        Add<UITutorialEasy>(tutorial, "m_TutorialText", Label(point, "Text"), "m_pointPanel", point.transform,
            "m_MoveAlert", Button(tutorial, "MoveAlert", false).AddComponent<Animator>(), "m_FireAlert", Button(tutorial, "FireAlert", false).AddComponent<Animator>());

        var screen = Screen<UIIngame>(UIType.Ingame);
        var go = screen.gameObject;
        var common = Go("InputBase", go);
        Button(common, "ChangeWeaponButton");
        var inputs = new[]
        {
            Add<InputBase>(common, "m_inputType", eInputType.Easy | eInputType.Normal | eInputType.Pc, "m_rechangeButton", Button(common, "RechangeButton")),
            Controls(go, "InputEasy", eInputType.Easy, "FireArea", "ThrowButton", "JoystickMovement"),
            Controls(go, "InputNormal", eInputType.Normal, "JoystickTurnFire", "JoystickGrenate", "JoystickMovement")
        };

        var panel = Go("IngamePanel", go);
        Add<UIIngamePanel>(panel, "m_playerCaughtIndicator", Button(panel, "PlayerCaught"));
        var info = Go("HordeInfoPanel", panel);
        Add<GranateQuantity>(info, "m_granateQuantityText", Text(info, "Grenades"));

        // Built inactive; its children stay hidden until it is shown.
        var next = Go("NextHordePanel", go, false);
        var wait = Go("WaitNextHordePanel", next);
        var indicator = Host.Prefab("IndicatorShop");
        // A navigating indicator prefab with a particle system, handed to the wait panel.
        var walker = Add<IndicatorShop>(indicator, "m_particleSystem", indicator.AddComponent<ParticleSystem>(),
            "m_navMeshAgent", indicator.AddComponent<UnityEngine.AI.NavMeshAgent>());
        var timer = Go("TimerPanel", wait);
        Add<UITimerNextHorde>(timer, "m_timerText", Text(timer, "Timer"));
        Add<UIWaitNextHordePanel>(wait, "m_buttonShowShop", Button(wait, "ShopButton"), "m_indicatorShop", walker, "m_UiNotification", s_Notification);
        Button(go, "PauseButton");
        // m_Inputs lists the three input bases in the order built.
        Set(screen, "m_TutorialPanel", tutorial, "m_IngamePanel", panel, "m_NextHordePanel", next, "m_Inputs", inputs);
    }

    static InputBase Controls(GameObject screen, string name, eInputType type, params string[] children)
    {
        var go = Go(name, screen);
        // Every named child gets an Image.
        foreach (string child in children) Add<Image>(Go(child, go));
        return Add<InputBase>(go, "m_inputType", type);
    }
    #endregion

    #region Scenes
    // The managers kept across loads, then UIManager with the screens and the loading screen placed in the scene
    // (last, so the managers have started before it uses them).
    static void BuildLoad()
    {
        // Before RemoteConfigManager, so it listens before the fetch completes.
        Manager<CrossPromotionManager>();
        Manager<RemoteConfigManager>(
            "m_boolRemoteData", new[] { new RemoteConfigManager.BoolData { key = "iap_enable", defaultValue = true } },
            "m_doubleRemoteData", new[] { new RemoteConfigManager.DoubleData { key = "timer_interstitial_gameover", defaultValue = 120 } },
            "m_LongRemoteData", new RemoteConfigManager.LongData[0],
            "m_stringRemoteData", new[]
            {
                new RemoteConfigManager.StringData { key = "privacy_policy_url", defaultValue = "https://example.com/privacy" },
                new RemoteConfigManager.StringData { key = "promotion_urls", defaultValue = "{\"promotions\":[]}" }
            });
        Manager<AdsManager>("m_admobId", "app-id", "m_bannerId", "banner-id", "m_interstitialId", "interstitial-id", "m_rewardedVideoId", "rewarded-id");
        Manager<GPGSManager>();
        Manager<AnalyticsManager>();
        // IAPManager, PlayerDataManager and SoundManager get no keep-alive script; each calls
        // DontDestroyOnLoad in its own Awake.
        Go("IAPManager", null).AddComponent<IAPManager>();
        // Applied by FirstItems on a new save: 1000 coins and 3 level points.
        Add<PlayerDataManager>(Go("PlayerDataManager", null), "m_startCoins", 1000f, "m_startLevelPoints", 3f);
        Add<SoundManager>(Go("SoundManager", null), "m_musicMenu", Clip("menu"), "m_musicIngame", Clip("ingame"),
            "m_numbers", Enumerable.Range(0, 6).Select(i => Clip(i.ToString())).ToArray());

        var debug = Go("DebugManager", null);
        var options = Go("Options", debug);
        var dm = debug.AddComponent<global::DebugManager.DebugManager>();
        // Each toggle and dropdown calls a property setter on the DebugManager by its set_ name.
        Set(dm, "m_Extension", Host.Prefab("DebugExtension"), "m_ShowDebugButton", Button(debug, "ShowDebugButton", false),
            "m_RuntimeHierarchy", Go("RuntimeHierarchy", debug), "m_RuntimeHierarchyToogle", Toggle(options, "HierarchyToggle", dm, "set_runtimeHierarchyActive"),
            "m_IngameDebugConsole", Go("IngameDebugConsole", debug), "m_IngameDebugConsoleToogle", Toggle(options, "ConsoleToggle", dm, "set_ingameDebugConsoleActive"),
            "m_GraphyManager", Go("Graphy", debug).AddComponent<GraphyManager>(), "m_GraphyManagerToogle", Toggle(options, "GraphyToggle", dm, "set_graphyManagerActive"),
            "m_fpsDropdown", Dropdown(options, "Fps", dm, "set_fpsStateInt"), "m_systemInfoDropdown", Dropdown(options, "SystemInfo", dm, "set_systemInfoStateInt"),
            "m_audioDropdown", Dropdown(options, "Audio", dm, "set_audioStateInt"), "m_ramDropdown", Dropdown(options, "Ram", dm, "set_ramStateInt"), "m_Options", options);

        var ui = Go("UIManager", null);
        // s_Screens holds every screen RegisterScreens made, in that order.
        Add<UIManager>(ui, "m_screens", s_Screens);
        var load = Go("MainLoad", ui);
        Add<UIMainLoad>(load, "m_loadingSlider", Add<Slider>(Go("LoadingBar", load)));
    }

    // A manager that is kept across loads only by the keep-alive script on its object.
    static void Manager<T>(params object[] fields) where T : MonoBehaviour
    {
        // The object is named after the manager type, e.g. GPGSManager.
        var go = Go(typeof(T).Name, null);
        go.AddComponent<PreserveMessenger>();
        Add<T>(go, fields);
    }

    static Dropdown Dropdown(GameObject parent, string name, MonoBehaviour target, string method)
    {
        var dropdown = Add<Dropdown>(Go(name, parent));
        // The options are the ModuleState names, so the chosen index is that enum's position,
        // passed to the int setter.
        dropdown.AddOptions(Enum.GetNames(typeof(GraphyManager.ModuleState)).ToList());
        dropdown.onValueChanged.AddPersistentListener(target, method);
        return dropdown;
    }

    static void BuildHome()
    {
        // The home scene holds just a tagged spawn point and the pre-main load screen.
        Go("PointSpawnPlayer", null).tag = "PointSpawnPlayer";
        Go("PreMainLoad", null).AddComponent<UIPreMainLoad>();
    }

    // A game scene: spawn points, a shop, the rules (created before InputPC, whose Start needs the player), missions,
    // a top-down camera, the floor and the PC input. The tutorial has two move points tagged "Respawn".
    static void BuildGame(bool tutorial)
    {
        // Every game scene, tutorial or not, has one tagged spawn point.
        Go("PointSpawnPlayer", null).tag = "PointSpawnPlayer";
        if (tutorial)
        {
            var points = Go("MovePoints", null);
            // Move points at (6, 0) and (-6, 6) on the floor plane.
            Go("Point1", points, true, 6f, 0f).tag = "Respawn";
            Go("Point2", points, true, -6f, 6f).tag = "Respawn";
            // Each point gets an inactive Marker child.
            foreach (Transform p in points.transform) Go("Marker", p.gameObject, false);
        }
        // Pairs the aid box prefab with (-4, -4) and the ammo box with (4, -4).
        Add<SpawnerManager>(Go("SpawnerManager", null), "m_PickupPoints", new List<SpawnerManager.PickupPoint>
        {
            new SpawnerManager.PickupPoint { point = Go("AidPoint", null, true, -4f, -4f).transform, prefab = aidBox },
            new SpawnerManager.PickupPoint { point = Go("AmmoPoint", null, true, 4f, -4f).transform, prefab = ammoBox }
        });

        var shop = Go("Shop", null, true, 0f, 12f);
        Box(shop, true, 4f);
        // The shop sits at z 12 with a 4-wide trigger box, an exit point 4 units toward the origin
        // and an inactive camera.
        Add<EnveriomentShop>(shop, "m_shopAnimator", shop.AddComponent<Animator>(), "m_outShopPosition", Go("OutShop", shop, true, 0f, -4f).transform,
            "m_characterPosition", Go("CharacterPosition", shop).transform, "m_shopCamera", Go("ShopCamera", shop, false));

        var rules = Go("GameRules", null);
        // The tutorial gets one setting; a horde game gets the three difficulty settings as a
        // list.
        if (tutorial) Add<TutorialGameRules>(rules, "m_GameSetting", s_Tutorial);
        else Add<HordeGameRules>(rules, "m_ListGameSetting", s_Settings.ToList());
        // Sets shared AGameRules fields on whichever subclass was added: _TimeBetweenHorde 5 and
        // spawn distance bounds 8 and 10.
        Set(rules.GetComponent<AGameRules>(), "_TimeBetweenHorde", 5f, "m_EnemySpawnDistanceMin", 8f, "m_EnemySpawnDistanceMax", 10f);
        // Every game scene shares the two missions from Register.
        Add<MissionsManager>(Go("MissionsManager", null), "m_missions", s_Missions);

        var camera = Go("Main Camera", null);
        camera.tag = "MainCamera";
        // Placed 20 units above the origin; the virtual camera is its child.
        camera.transform.position = new Vector3(0f, 20f, 0f);
        camera.AddComponent<Camera>();
        var vcam = Go("CM vcam", camera);
        vcam.AddComponent<CinemachineBasicMultiChannelPerlin>();
        // CameraFallow gets the virtual camera built as the main camera's child.
        Add<CameraFallow>(camera, "m_cinemachineVirtualCamera", vcam.AddComponent<CinemachineVirtualCamera>());

        var floor = Go("Floor", null);
        floor.layer = FloorLayer;
        // A 200 by 200 collider on layer 8.
        floor.AddComponent<BoxCollider>().size = new Vector3(200f, 0.1f, 200f);
        // 1 << 8 = 256 selects only layer 8, the floor's.
        Add<InputPC>(Go("InputPC", null), "m_layerFloor", (LayerMask)(1 << FloorLayer));
    }
    #endregion
}
