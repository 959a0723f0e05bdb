using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Character;
using StandIn;
using TH.Character.Enemy;
using TH.Character.Player;
using TH.Inventory.Weapon;
using UnityEngine;
using Xunit;

public class InventoryTests : MenuTest
{
    static void Click(UIInventorySelection menu, int itemId)
    {
        // First throws if no button for the item is shown, so the menu must list it.
        menu.GetComponentsInChildren<UIItemInventoryButton>().First(b => b.itemId == itemId).SelectCharacterOnClick();
    }

    [Fact]
    public void WeaponMenuPreviewsBuysRespectsWeightAndUnselects()
    {
        // The screen's power row starts hidden: the weapon preview shows it.
        var pre = PreGame(3, () =>
        {
            // m_screens is private, so it is read by reflection; the Power row is hidden on the
            // prefab before the pre-game screen is built from it.
            var screens = (List<UIManager.ScreenPrefab>)typeof(UIManager).GetField("m_screens", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UIManager.Instance);
            screens.Single(s => s.type == UIType.PreGame).prefab.transform.Find("Inventory/UpdateItems/Power").gameObject.SetActive(false);
        });
        var menu = pre.GetComponentInChildren<UIInventorySelection>();
        var player = Object.FindObjectOfType<PlayerControl>();
        // Only rifle and shotgun are listed; the rifle starts locked and not equipped.
        Assert.Equal(new[] { Content.Rifle, Content.Shotgun }, menu.GetComponentsInChildren<UIItemInventoryButton>().Select(b => b.itemId));
        var rifle = menu.GetComponentsInChildren<UIItemInventoryButton>()[0];
        Assert.Equal(new[] { "[Lock]", null }, new[] { Text(rifle, "Lock"), Text(rifle, "Equipped") });

        Click(menu, Content.Rifle);
        // The preview replaces the hand weapon's model with the rifle's.
        Assert.Equal(new[] { "Rifle(Clone)" }, player.GetComponentsInChildren<AWeapon>().Select(w => w.name));
        // The Power row reads "Power 15", so the preview turns the hidden row back on.
        Assert.Equal(new[] { "Weight 4", "Power 15", "Distance 15" }, menu.GetComponentsInChildren<UIUpdateItem>().Select(u => Text(u, "Value")));
        Assert.Equal("$600", Text(menu, "Price"));
        Assert.Equal(new[] { "[BuyButton]", null, null }, new[] { "BuyButton", "SelectButton", "UnselectButton" }.Select(n => Text(menu, n)));

        menu.BuyButtonOnClick();
        // 1000 - 600 = 400; buying also equips the rifle and offers Unselect.
        Assert.Equal(400f, Stock(Content.Coins));
        Assert.Equal("400", Text(pre, "CoinsText"));
        Assert.Equal(Content.Rifle, player.inventory.weaponEquipped.id);
        Assert.True(Data.itemsData.GetData(Content.Rifle).isEquipped);
        Assert.Equal("[UnselectButton]", Text(menu, "UnselectButton"));
        Assert.Equal("5", Text(menu, "CurrentWeight"));
        Assert.Equal(new[] { null, "[Equipped]" }, new[] { Text(rifle, "Lock"), Text(rifle, "Equipped") });

        // Too few coins for the shotgun.
        Click(menu, Content.Shotgun);
        // 400 coins cannot pay for the shotgun, so nothing is bought and the no-coins screen
        // opens.
        menu.BuyButtonOnClick();
        Assert.NotNull(Screen<UINoCoins>());
        Assert.Equal(400f, Stock(Content.Coins));
        Assert.False(Data.itemsData.GetData(Content.Shotgun).isBought);
        Screen<UINoCoins>().OnCancel();

        // Unselect the rifle, buy and wear the shotgun; the rifle then exceeds the weight limit.
        Click(menu, Content.Rifle);
        menu.UnSelectItemOnClick();
        Assert.Null(player.inventory.GetItem(Content.Rifle));
        Assert.False(Data.itemsData.GetData(Content.Rifle).isEquipped);
        // 400 + 1000 = 1400; the shotgun then leaves 600.
        Data.itemsData.AddStock(Content.Coins, 1000f);
        Click(menu, Content.Shotgun);
        menu.BuyButtonOnClick();
        Assert.Equal(600f, Stock(Content.Coins));
        Assert.Equal(Content.Shotgun, player.inventory.weaponEquipped.id);
        Click(menu, Content.Rifle);
        Assert.Equal("[SelectButton]", Text(menu, "SelectButton"));
        // With the shotgun worn, the rifle's weight goes over the limit, so Select only shows a
        // notice.
        menu.SelectItemOnClick();
        Assert.Equal("You cannot carry more weight", Text(Object.FindObjectOfType<UINotification>(), "Text"));
        // One notification at a time per screen, gone after its time.
        menu.SelectItemOnClick();
        Host.Frame();
        // The second Select in a row leaves just one notification, which is gone within 3.5 s.
        Assert.Single(Object.FindObjectsOfType<UINotification>());
        Host.Run(3.5f, 0.1f);
        Assert.Null(Object.FindObjectOfType<UINotification>());
        Assert.Null(player.inventory.GetItem(Content.Rifle));
        Assert.False(Data.itemsData.GetData(Content.Rifle).isEquipped);
        Assert.Equal("5", Text(menu, "CurrentWeight"));

        // Leaving the menu drops the preview and puts the default gun in the hands.
        pre.ShowPanel(0);
        Host.Frame();
        // Leaving the menu drops the unbought or unworn preview and puts the handgun back in the
        // player's hands.
        Assert.Equal(Content.Handgun, player.inventory.weaponEquipped.id);
        Assert.Equal(new[] { "Handgun(Clone)" }, player.GetComponentsInChildren<AWeapon>().Select(w => w.name));
    }

    [Fact]
    public void ShopBetweenHordesRefillsAmmunitionUntilTheNextHorde()
    {
        Boot();
        Data.tutorialCompleted = true;
        Data.inputType = eInputType.Pc;
        // The rifle is bought for 600 coins and equipped before the game; PC input and a finished
        // tutorial let Play start the map without prompts.
        Store.StoreManager.BuyItem(600f, Content.Rifle, Content.Coins, 1f, ok => { });
        Data.itemsData.EquipItem(Content.Rifle);
        Screen<UIMainMenu>().HordeGameButtonOnClick();
        Screen<UIPreGame>().PlayButtonOnClick();
        RunUntil(() => Screen<UIIngame>() != null && AGameRules.Instance != null && AGameRules.Instance.player != null);
        Host.Run(0.2f, 0.05f);
        var player = (PlayerControl)AGameRules.Instance.player;
        var gun = (GunWeapon)player.inventory.weaponEquipped;
        Assert.Equal(Content.Rifle, gun.id);

        // Fire at the horde (reloading when empty); once it is over, walk into the shop area firing until a cartridge is spent.
        Host.SetButton("Fire1", true);
        // Each step aims the mouse at an enemy, holds R only while the cartridge is empty, and
        // walks forward only while the wait panel is shown and the shop button is not.
        RunUntil(() =>
        {
            var enemy = Object.FindObjectOfType<EnemyControl>();
            if (enemy != null) Host.SetMousePosition(Camera.main.WorldToScreenPoint(enemy.transform.position));
            Host.SetKey(KeyCode.R, gun.ammoCartridge == 0);
            bool inShop = GameObject.Find("ShopButton") != null;
            Host.SetAxis("Vertical", GameObject.Find("WaitNextHordePanel") != null && !inShop ? 1f : 0f);
            // It stops once in the shop with total ammo below the maximum less one cartridge, so
            // the next purchase has room to add rounds.
            return inShop && gun.ammo + gun.ammoCartridge < gun.ammoMax - gun.ammoCartridgeMax;
        }, 20f, 0.05f);
        Host.SetButton("Fire1", false);
        int rounds = gun.ammo + gun.ammoCartridge;

        Object.FindObjectOfType<UIWaitNextHordePanel>().ShowShopOnClick();
        var shop = Screen<UIShopIngame>();
        // Opening the shop stops the player's motor until the shop closes.
        Assert.True(player.charMotor.isStopped);
        var menu = shop.GetComponentInChildren<UIInventorySelectionInGame>();
        Click(menu, Content.Rifle);
        // The row shows max 150, the rounds held, 30 rounds per purchase and a $50 price.
        Assert.Equal(new[] { "150", rounds.ToString(), "30", "$50" }, new[] { "MaxAmmun", "CurrentAmmun", "NumberAmmun", "PriceAmmun" }.Select(n => Text(menu, n)));
        float coins = Stock(Content.Coins);
        menu.BuyAmmunButtonOnClick();
        Assert.Equal(rounds + 30, gun.ammo + gun.ammoCartridge);
        Assert.Equal((rounds + 30).ToString(), Text(menu, "CurrentAmmun"));
        Assert.Equal(coins - 50f, Stock(Content.Coins));

        // A full gun is not charged.
        while (!gun.IsFullAmmon()) menu.BuyAmmunButtonOnClick();
        coins = Stock(Content.Coins);
        menu.BuyAmmunButtonOnClick();
        Assert.Equal(coins, Stock(Content.Coins));

        // The next horde ("neHo") closes the shop and lets the player out.
        RunUntil(() => Screen<UIShopIngame>() == null, 10f, 0.05f);
        // Closing the shop puts the player at the shop's exit point and frees its movement.
        Assert.Equal(GameObject.Find("Shop/OutShop").transform.position, player.transform.position);
        Assert.False(player.charMotor.isStopped);
        Assert.NotNull(GameObject.Find("IngamePanel"));
        Host.Frame();
        Assert.Equal(Content.Rifle, player.inventory.weaponEquipped.id);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void SkillLevelPurchaseSpendsAPointRaisesTheLevelAndReplacesTheSkill()
    {
        var pre = PreGame(0);
        // 3 - 2 leaves one point, so the first level purchase uses the last one.
        Data.itemsData.AddStock(Content.LevelPoints, -2f);
        pre.ShowPanel(4);
        var panel = pre.GetComponentInChildren<StatsExtraPanel>();
        var player = Object.FindObjectOfType<CharControl>();
        // Each "Level" child counts as one lit level indicator.
        System.Func<int> lit = () => panel.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("Level"));
        Assert.Equal(0, lit());
        Assert.NotNull(Text(panel, "AddLevelButton"));

        // The last point buys level 1: the button hides though the level is below the maximum.
        panel.AddLevelStat();
        Assert.Equal(0f, Stock(Content.LevelPoints));
        Assert.Equal(1f, Data.skillsData.GetData(Content.PowerSkill).stock);
        Assert.Equal(1, lit());
        Assert.Null(Text(panel, "AddLevelButton"));
        Assert.Null(player.GetSkill(Content.PowerSkill));
        // A level replaces the base skill with the next id; at level 1, 10 damage becomes 12.5.
        Assert.NotNull(player.GetSkill(Content.PowerSkill + 1));
        Assert.Equal(12.5f, player.charStat.CalculateDamage(10f));

        // With points left the button hides at the maximum level (three indicators).
        Data.itemsData.AddStock(Content.LevelPoints, 3f);
        Assert.NotNull(Text(panel, "AddLevelButton"));
        panel.AddLevelStat();
        panel.AddLevelStat();
        Assert.Equal(3, lit());
        Assert.Equal(1f, Stock(Content.LevelPoints));
        Assert.Null(Text(panel, "AddLevelButton"));
        Assert.NotNull(player.GetSkill(Content.PowerSkill + 3));
        // Only the current level's skill stays on the player; the earlier level's skill is
        // removed.
        Assert.Null(player.GetSkill(Content.PowerSkill + 2));
    }
}
