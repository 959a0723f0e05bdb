using System.Linq;
using StandIn;
using TH.Character.Enemy;
using TH.Character.Player;
using TH.DAO;
using UnityEngine;
using Xunit;

// Boot and menu steps shared by the data, store and inventory tests.
public abstract class MenuTest : GameTest
{
    protected static PlayerDataManager Data { get { return PlayerDataManager.Instance; } }
    /// <summary>
    /// Stock returns the stock field of an item's saved data; coins and level points are stored as
    /// item stock.
    /// </summary>
    protected static float Stock(int id) { return Data.itemsData.GetData(id).stock; }

    // A (re)start up to the main menu once it has started, as the program's next run.
    protected static UIMainMenu Boot(bool restart = false)
    {
        // With restart the host is reset and content registered again, as at program start;
        // without it the current run is booted to the menu.
        if (restart)
        {
            Host.Reset();
            Host.WebRedirect = url => "http://127.0.0.1:1/";
            Content.Register();
        }
        var menu = BootToMenu();
        // One more frame lets the menu finish its start-up work before tests read it.
        Host.Frame();
        return menu;
    }

    // The pre-game screen with one panel shown: 0 map, 1 characters, 2 coins shop, 3 weapons, 4 skill level (booted runs at the menu).
    protected static UIPreGame PreGame(int panel, System.Action booted = null)
    {
        var menu = Boot();
        // The hook runs with the menu open and before the pre-game screen is built, so it can
        // change prefabs or data that the screen reads.
        if (booted != null) booted();
        menu.HordeGameButtonOnClick();
        var pre = Screen<UIPreGame>();
        pre.ShowPanel(panel);
        Host.Frame();
        return pre;
    }
}

public class DataTests : MenuTest
{
    [Fact]
    public void FirstStartComesFromTheDatabasesAndSaveIsReadBackAfterARestart()
    {
        var menu = Boot();
        // First start: 1000 coins, 3 level points, handgun and grenades equipped, character 1 and
        // the power skill.
        Assert.Equal("1000", Text(menu, "CoinsText"));
        Assert.Equal(3f, Data.itemsData.GetData(Content.LevelPoints).stock);
        Assert.Equal(new[] { Content.Handgun, Content.Grenades }, Data.itemsData.getItemsEquipped().Select(i => i.id).OrderBy(i => i));
        Assert.Equal(1, Data.charactersData.GetCharacterEquipped().id);
        Assert.Equal(new[] { Content.PowerSkill }, Data.skillsData.GetSkillEquipped().Select(s => s.id));

        // 1000 + 234 gives the "1234" shown after the restart.
        Data.itemsData.AddStock(Content.Coins, 234f);
        Data.charactersData.GetData(2).isBought = true;
        Data.charactersData.EquipCharacter(2);
        Data.enemiesKilled = 7;
        Data.gameHordeAmount = 4;
        Data.tutorialCompleted = true;
        Data.inputType = eInputType.Normal;
        Data.gameDifficulty = GameDifficultyType.Hard;
        Data.Save();
        // Save writes the kill count and horde games under these keys; "number_games" is the same
        // key the rate popup reads.
        Assert.Equal(7, PlayerPrefs.GetInt("number_enemies_killed"));
        Assert.Equal(4, PlayerPrefs.GetInt("number_games"));

        menu = Boot(true);
        Assert.Equal("1234", Text(menu, "CoinsText"));
        Assert.Equal(2, Data.charactersData.GetCharacterEquipped().id);
        // The restored menu spawns character 2, not only marking it equipped in the data.
        Assert.Equal(2, Object.FindObjectOfType<PlayerControl>().id);
        Assert.Equal(new object[] { 7, 4, true, eInputType.Normal, GameDifficultyType.Hard },
            new object[] { Data.enemiesKilled, Data.gameHordeAmount, Data.tutorialCompleted, Data.inputType, Data.gameDifficulty });
    }

    [Fact]
    public void CoinsShopShowsStorePricesFailsUnpaidAndAddsCoinsWhenPaid()
    {
        var pre = PreGame(2);
        var shop = pre.GetComponentInChildren<UIShop>();
        Assert.Equal(new[] { "$1.99", "$3.99", "$5.99", "$7.99" }, Enumerable.Range(1, 4).Select(i => Text(shop, "Pack" + i + "Price")));
        Assert.Equal("22000", Text(shop, "Pack2"));

        // Billing does not pay by default, so the purchase fails and the coin stock stays at 1000.
        shop.BuyCoinsPack2();
        var popup = Screen<UIAcceptGeneric>();
        Assert.Equal("The purchase failed", Text(popup, "Description"));
        Assert.Equal(1000f, Stock(Content.Coins));
        popup.OnCancel();
        Host.Frame();

        Billing.Pays = true;
        shop.BuyCoinsPack2();
        Assert.Equal("Purchase completed", Text(Screen<UIAcceptGeneric>(), "Description"));
        // Paid: 1000 + 22000 = 23000, shown at once and, after Boot(true), kept in the saved
        // stock.
        Assert.Equal("23000", Text(pre, "CoinsText"));
        Boot(true);
        Assert.Equal(23000f, Stock(Content.Coins));
    }

    [Fact]
    public void CharacterMenuPreviewsBuysEquipsAndPutsTheEquippedOneBack()
    {
        var pre = PreGame(1);
        var menu = pre.GetComponentInChildren<UICharacterSelection>();
        var pivot = GameObject.FindWithTag("PointSpawnPlayer").transform;
        // shown expects exactly one character under the spawn point; Single throws if the preview
        // left a second one.
        System.Func<int> shown = () => pivot.GetComponentsInChildren<PlayerControl>().Single().id;
        System.Action<int> preview = id => menu.GetComponentsInChildren<UICharacterButton>().First(b => b.characterId == id).SelectCharacterOnClick();
        Assert.Equal("Selected", Text(menu, "Selected"));

        preview(2);
        Host.Frame();
        Assert.Equal(2, shown());
        // The $1500 price is over the 1000 coins held, so the first buy opens the no-coins screen.
        Assert.Equal("$1500", Text(menu, "Price"));
        Assert.NotNull(Text(menu, "BuyButton"));

        // Too few coins, then enough: the counter follows the stock.
        menu.BuyButtonOnClick();
        Assert.NotNull(Screen<UINoCoins>());
        Assert.False(Data.charactersData.GetData(2).isBought);
        Screen<UINoCoins>().OnCancel();
        Data.itemsData.AddStock(Content.Coins, 1000f);
        // The counter follows the stock: 1000 + 1000 = 2000; buying then spends 1500 leaving 500,
        // and equips character 2.
        Assert.Equal("2000", Text(pre, "CoinsText"));
        menu.BuyButtonOnClick();
        Assert.Equal("500", Text(pre, "CoinsText"));
        Assert.Equal(2, Data.charactersData.GetCharacterEquipped().id);
        Assert.NotNull(Text(menu, "Selected"));
        Assert.Null(Text(menu, "BuyButton"));

        // Select equips a bought one; closing the menu over a preview puts the equipped one back.
        preview(1);
        Assert.NotNull(Text(menu, "SelectButton"));
        menu.ChangeCharacterOnClick();
        Assert.Equal(1, Data.charactersData.GetCharacterEquipped().id);
        preview(2);
        // Switching to another panel while character 2 is previewed puts the equipped character 1
        // back.
        pre.ShowPanel(0);
        Host.Frame();
        Assert.Equal(1, shown());

        Boot(true);
        Assert.True(Data.charactersData.GetData(2).isBought);
        Assert.Equal(1, Data.charactersData.GetCharacterEquipped().id);
        Assert.Equal(500f, Stock(Content.Coins));
    }

    [Fact]
    public void MapButtonsCycleNameAndIconAndTheChoiceSurvivesARestart()
    {
        var pre = PreGame(0);
        var ready = pre.GetComponentInChildren<UIReady>();
        var icon = ready.GetComponentsInChildren<UnityEngine.UI.Image>().First(i => i.name == "MapIcon");
        var desert = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        // The next map gets a known sprite so the icon switch can be checked by reference.
        MapDataBase.Instance.GetNextMapData(MapDataBase.Instance.GetMapSelected()).mapIcon = desert;
        Assert.Equal("City", Text(ready, "MapName"));

        ready.NextMapButtonOnClick();
        Assert.Equal("Desert", Text(ready, "MapName"));
        Assert.Same(desert, icon.sprite);
        // There are two maps: Next from Desert wraps to City, and Last from City wraps back to
        // Desert.
        ready.NextMapButtonOnClick();
        Assert.Equal("City", Text(ready, "MapName"));
        Assert.NotSame(desert, icon.sprite);
        ready.LastMapButtonOnClick();
        Assert.Equal("Desert", Text(ready, "MapName"));

        Boot(true).HordeGameButtonOnClick();
        Host.Frame();
        Assert.Equal("Desert", Text(Screen<UIPreGame>(), "MapName"));
        // The selected map is stored, so after a restart Desert, scene Content.Maps[1], is still
        // chosen.
        Assert.Equal(Content.Maps[1], MapDataBase.Instance.GetMapSelected().sceneName);
    }

    [Fact]
    public void EnemyCreatorBuildsEachEnemyWithItsWeaponAndTheGameMultipliers()
    {
        Boot();
        Data.gameDifficulty = GameDifficultyType.Hard;
        SceneManagerLoad(Content.Maps[0]);
        // The creator needs the game rules and their statistics, so the map is loaded and run
        // until both exist.
        RunUntil(() => AGameRules.Instance != null && AGameRules.Instance.gameStatistics != null);
        // Each row is enemy id, expected weapon id and base defense.
        foreach (var e in new[] { new[] { 11000, Content.Knife, 1 }, new[] { 11001, Content.Claws, 0 }, new[] { 11002, Content.Claws, 2 }, new[] { 11003, Content.Claws, 2 } })
        {
            EnemyControl enemy = EnemyCreator.CreateEnemy(e[0]);
            Assert.Equal(e[0], enemy.id);
            Assert.Equal(e[1], enemy.inventory.weaponEquipped.id);
            var skill = enemy.GetSkill(Content.StatsSkill);
            Assert.True(skill.isActive);
            Assert.Equal(2f, skill.GetFunction(Stats.Stat.defense).value);
            Assert.Equal(2f, skill.GetFunction(Stats.Stat.attackPower).value);
            // On Hard the stats skill doubles defense and attack, so base defense 2 becomes 4 and
            // 10 damage becomes 20.
            Assert.Equal(e[2] * 2f, enemy.charStat.GetDefense());
            Assert.Equal(20f, enemy.charStat.CalculateDamage(10f));
        }
        // An id not in the database gives null instead of an enemy.
        Assert.Null(EnemyCreator.CreateEnemy(12345));
    }
}
