/*
 * Drives whole games through the shared GameTest helpers and checks the horde rules end to end:
 * the enemy cap and the difficulty multipliers, the win screen's totals, the countdown between
 * hordes, losing and restarting, the tutorial's steps and the timing of missions. Each test starts
 * a game with Play, then polls it with RunUntil and kills enemies through Kill, which also returns
 * the prize of any mission that kill completes. Coin checks compare the live stock (Coins) with
 * the stock read back from the saved "items_data" JSON (SavedCoins), both against a starting stock
 * of 1000.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using StandIn;
using TH.Character.Enemy;
using TH.DAO;
using UnityEngine;
using Xunit;

// The horde game's rules, the countdown between hordes, the tutorial and the missions.
public class RulesTests : GameTest
{
    /// <summary>
    /// Live coin stock, as PlayerDataManager holds it for the content's coin item.
    /// </summary>
    static float Coins { get { return PlayerDataManager.Instance.itemsData.GetData(Content.Coins).stock; } }

    /// <summary>
    /// Coin stock as saved: parses the "items_data" PlayerPrefs string as a JSON list of item
    /// records and takes the coin entry, so it only differs from Coins until the game saves.
    /// </summary>
    static float SavedCoins { get { return JsonConvert.DeserializeObject<List<PlayerDataManager.ItemData>>(PlayerPrefs.GetString("items_data")).Find(d => d.id == Content.Coins).stock; } }

    // The coins a mission pays, as its prize text shows them ("100 coins").
    static int Prize(AMission mission)
    {
        // Takes the text before the first space, so "100 coins" gives 100; a prize text that does
        // not start with a number makes int.Parse throw.
        return int.Parse(mission.prizeDescription.Split(' ')[0]);
    }

    // Kills the oldest enemy alive (as a blast would); returns the coins of the mission this completes.
    static int Kill(AGameRules rules)
    {
        // Read before the kill, because the kill that completes a mission leaves currentMission
        // null (the mission test checks this).
        var mission = MissionsManager.Instance.currentMission;
        // Throws if no enemy is alive, so every caller first checks the count or waits for an
        // enemy.
        var enemy = rules.enemiesInstances[0];
        enemy.ReciveDamage(enemy.charStatus.hp);
        // A prize is returned only when a mission that was active before this kill is now
        // complete; otherwise 0.
        return mission != null && mission.isMissionComplete ? Prize(mission) : 0;
    }

    [Fact]
    public void NormalGameOnCopiedSettingCapsEnemiesAppliesMultipliersAndWinsWithRunTotalsSaved()
    {
        var rules = Play(true, 1);
        // Reads the same list entry the game was started on through the private field, so the test
        // can show that the edits below change only the game's copy and leave the asset as it was.
        var asset = ((List<GameSetting>)typeof(HordeGameRules).GetField("m_ListGameSetting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rules))[1];
        Assert.Equal(GameDifficultyType.Normal, rules.gameSetting.difficulty);
        // The content's coins stay whole at x1.5: a fractional multiplier shows the truncation; a second horde of 8 shows the cap.
        rules.gameStatistics.coinsMultiplier = 1.3f;
        // The second horde's two entries become 4 each, 8 enemies in all, more than the field may
        // hold at once.
        rules.gameSetting.GetHorde(1).enemiesInHordes.ForEach(e => e.quantity = 4);
        // most keeps the highest count of live enemies seen, prizes sums mission prizes, and held
        // is how long the field has stayed full.
        int max = rules.hordeSetting.enemyMaxAtOnce, kills = 0, coins = 0, most = 0, prizes = 0;
        float exp = 0f, held = 0f;
        // Each enemy is checked once, when it first appears: seen.Add returns false for an enemy
        // already in the set.
        var seen = new HashSet<EnemyControl>();
        RunUntil(() =>
        {
            foreach (var e in rules.enemiesInstances.Where(seen.Add))
            {
                // Enemies spawn on a ring between 7.5 and 10 units from the player.
                Assert.InRange(Vector3.Distance(e.transform.position, rules.player.transform.position), 7.5f, 10f);
                // Base defense by enemy id (ids 11000 to 11003 index the array) times the Normal
                // setting's 1.5; for example, id 11002 gives 2 × 1.5 = 3.
                Assert.Equal(new[] { 1f, 0f, 2f, 2f }[e.id - 11000] * 1.5f, e.charStat.GetDefense());
                // 10 damage at the 1.5 multiplier is 15.
                Assert.Equal(15f, e.charStat.CalculateDamage(10f));
            }
            most = Mathf.Max(most, rules.enemiesInstances.Count);
            Assert.InRange(rules.enemiesInstances.Count, 0, max);
            // A full field is kept for more than one spawn interval, so a spawn over the cap would be seen.
            held = rules.enemiesInstances.Count == max ? held + 0.05f : 0f;
            // Kills when the field has been full for over 1.5 s (held grows 0.05 s per poll), or
            // when enemies are alive and numberEnemyTypes is 0.
            if (held > 1.5f || (rules.enemiesInstances.Count > 0 && rules.hordeSetting.numberEnemyTypes == 0))
            {
                // Read before the kill, which takes the enemy out of the list.
                var data = EnemyDataBase.Instance.GetDataById(rules.enemiesInstances[0].id);
                prizes += Kill(rules);
                kills++;
                // Coins per kill are truncated: an enemy paying 7 coins at 1.3 gives (int)9.1 = 9.
                coins += (int)(data.coins * 1.3f);
                // Experience keeps the Normal setting's 1.5 and is summed without truncation.
                exp += data.experience * 1.5f;
            }
            return Screen<UIWinner>() != null;
        }, 60f, 0.05f);
        Assert.Equal(max, most);
        // 11 kills: the first horde's 2 + 1 enemies and the second horde's 4 + 4.
        Assert.Equal(11, kills);
        // The asset still holds its own quantities, untouched by the quantity edit made on the
        // game's copy.
        Assert.Equal(new[] { 2, 1, 1, 1 }, new[] { 0, 1 }.SelectMany(h => asset.GetHorde(h).enemiesInHordes.Select(e => e.quantity)));
        Assert.Equal(1.5f, asset.gameStatistics.coinsMultiplier);
        var win = Screen<UIWinner>();
        // Win screen texts: the kills, the coins summed here, the experience in float's default
        // string form, and the game time as minutes:seconds.
        Assert.Equal(new[] { "11", coins.ToString(), exp.ToString(), System.TimeSpan.FromSeconds(rules.gameTime).ToString(@"mm\:ss") },
            new[] { "EnemiesKilled", "CoinsObtained", "ExpObtained", "GameTime" }.Select(n => Text(win, n)));

        // A restart that keeps PlayerPrefs: booting again must load saved coins that include both
        // the run's coins and the mission prizes.
        Host.Reset();
        Content.Register();
        BootToMenu();
        Assert.Equal(1000f + coins + prizes, Coins);
    }

    [Fact]
    public void TwoHordeGameCountsDownPaysAndSavesThenStartsNextHordeAndCancelCancelsMission()
    {
        var rules = Play();
        var game = Screen<UIIngame>();
        // The sound manager's second AudioSource is the one the countdown plays.
        var sfx = SoundManager.Instance.GetComponents<AudioSource>()[1];
        Assert.True(PlayerDataManager.Instance.gameHordeAmount == 1 && !sfx.isPlaying);
        int prizes = 0;
        // Kills until 3 enemies have died, which ends the first horde, adding up any mission
        // prizes.
        RunUntil(() => { if (rules.enemiesInstances.Count > 0) prizes += Kill(rules); return rules.gameData.enemiesKilled == 3; }, 10f, 0.05f);
        float paid = Coins;
        // A horde's end pays at once: the live stock gains the game's coins plus the prizes.
        Assert.Equal(1000f + rules.gameData.coins + prizes, paid);
        // The horde's own coin count is back to 0 once it is paid.
        Assert.Equal(0, rules.hordeData.coins);
        Assert.Null(Text(game, "Grenades"));
        // The next horde is announced with its number, then the game's horde count.
        var hordes = new List<int>();
        // Both listeners write to one list, with the total negated, so one assertion checks both
        // values and their order.
        Callback<int> current = n => hordes.Add(n), total = n => hordes.Add(-n);
        Messenger.AddListener("nuCuHo", current);
        Messenger.AddListener("nuHo", total);
        var ticks = new List<string>();
        RunUntil(() =>
        {
            string text = Text(game, "Timer");
            // Each new timer text is recorded once, and the countdown sound must be playing when
            // it appears.
            if (text != null && !ticks.Contains(text))
            {
                ticks.Add(text);
                Assert.True(sfx.isPlaying);
            }
            return rules.currentHorde == 2;
        }, 7f, 0.05f);
        Assert.Equal(new[] { "05", "04", "03", "02", "01", "00" }, ticks);
        Messenger.RemoveListener("nuCuHo", current);
        Messenger.RemoveListener("nuHo", total);
        Assert.Equal(new[] { 2, -2 }, hordes);
        // By the time the next horde starts, the paid coins have been saved.
        Assert.Equal(paid, SavedCoins);
        Assert.Equal(1, PlayerPrefs.GetInt("number_games"));
        // A second later the timer is gone, grenades show and horde 2's enemies have spawned.
        Host.Run(1f, 0.1f);
        Assert.True(Text(game, "Timer") == null && Text(game, "Grenades") != null);
        Assert.NotEmpty(rules.enemiesInstances);

        var mission = MissionsManager.Instance.currentMission;
        Assert.NotNull(mission);
        // Escape held for one frame opens the pause screen.
        Host.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Host.SetKey(KeyCode.Escape, false);
        Screen<UIPause>().MainMenuButtonOnClick();
        // Leaving to the main menu clears the current mission at once.
        Assert.Null(MissionsManager.Instance.currentMission);
        Host.Frame();
        // Checked with == after a frame: by then the kept reference compares equal to null, which
        // it did not do before the frame.
        Assert.True(mission == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void LostGamePaysAndSavesTheHordesCoinsAndACancelledGameSavesItsCount()
    {
        var rules = Play();
        RunUntil(() => rules.enemiesInstances.Count > 0, 5f, 0.1f);
        Kill(rules);
        // The horde's coins so far, from that one kill.
        int coins = rules.hordeData.coins;
        rules.player.ReciveDamage(rules.player.charStatus.hp);
        RunUntil(() => Screen<UILose>() != null, 15f, 0.1f);
        // A loss pays the horde's coins and saves them.
        Assert.True(coins > 0 && Coins == 1000f + coins && SavedCoins == Coins);
        // The loss counts one game and the one kill in PlayerPrefs.
        Assert.Equal(new[] { 1, 1 }, new[] { PlayerPrefs.GetInt("number_games"), PlayerPrefs.GetInt("number_enemies_killed") });

        Screen<UILose>().RestartGameOnClick();
        // The restart makes a new rules instance, so the wait also needs its player to exist.
        RunUntil(() => Screen<UIIngame>() != null && AGameRules.Instance != rules && AGameRules.Instance.player != null);
        Host.SetKey(KeyCode.Escape, true);
        Host.Frame();
        Host.SetKey(KeyCode.Escape, false);
        Screen<UIPause>().MainMenuButtonOnClick();
        // Leaving the restarted game from the pause screen counts it, making 2 games.
        Assert.Equal(2, PlayerPrefs.GetInt("number_games"));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TutorialRunsFromWelcomeToEndThenSavesAndLoadsSelectedMap()
    {
        // Play(false) starts with the tutorial not completed, so the rules are the tutorial's.
        var rules = (TutorialGameRules)Play(false);
        // One frame lets the tutorial screen appear before it is looked up.
        Host.Frame();
        var ui = Object.FindObjectOfType<UITutorialEasy>();
        System.Action next = () => { ui.NextButtonOnClick(); Host.Frame(); };
        System.Action<string> shows = id => Assert.Equal(Multilanguage.LanguageManager.GetText(id), Text(ui, "Text"));
        shows("global_welcome_terror_hunter_lbl");
        // Three more pages come before the first walking step.
        next(); next(); next();
        Assert.Equal(TutorialGameRules.TutorialStep.MoveToFirstPoint, rules.currentTutorialStep);
        // A point's first child is its marker, hidden once the player reaches it; the axes are set
        // back to 0 so the player stops there.
        System.Action<string, float, float> walk = (point, x, z) =>
        {
            var marker = GameObject.Find(point).transform.GetChild(0).gameObject;
            Assert.True(marker.activeSelf);
            Host.SetAxis("Horizontal", x);
            Host.SetAxis("Vertical", z);
            RunUntil(() => !marker.activeSelf, 5f, 0.02f);
            Host.SetAxis("Horizontal", 0f);
            Host.SetAxis("Vertical", 0f);
        };
        Vector3 from = rules.player.transform.position, eye = Camera.main.transform.position;
        walk("Point1", 1f, 0f);
        // The camera follows the player: it moved as far as the player walked.
        Assert.Equal(rules.player.transform.position - from, Camera.main.transform.position - eye);
        Assert.Equal(TutorialGameRules.TutorialStep.MoveToSecondPoint, rules.currentTutorialStep);
        next();
        walk("Point2", -1f, 0.5f);
        next();
        Assert.Equal(TutorialGameRules.TutorialStep.EnemySpawn, rules.currentTutorialStep);
        RunUntil(() => rules.currentTutorialStep == TutorialGameRules.TutorialStep.EnemyNearPlayer, 10f, 0.05f);
        shows("tutorial_enemy_is_coming_lbl");
        // The game is paused while the tutorial shows the coming enemy.
        Assert.Equal(0f, Time.timeScale);
        Assert.Single(rules.enemiesInstances);
        next();
        // Fire pressed for one frame; afterwards time runs again.
        Host.SetButton("Fire1", true);
        Host.Frame();
        Host.SetButton("Fire1", false);
        Assert.Equal(1f, Time.timeScale);
        next();
        Assert.Equal(TutorialGameRules.TutorialStep.KillFirstEnemy, rules.currentTutorialStep);
        Kill(rules);
        Assert.Equal(TutorialGameRules.TutorialStep.KillEnemyRest, rules.currentTutorialStep);
        // Kills the remaining enemies until the game pauses again for the next page.
        RunUntil(() => { if (rules.enemiesInstances.Count > 0) Kill(rules); return Time.timeScale == 0f; }, 10f, 0.05f);
        next();
        Assert.Equal(TutorialGameRules.TutorialStep.GoToStore, rules.currentTutorialStep);
        // The GoToStore step moves on to KillBoss by itself.
        RunUntil(() => rules.currentTutorialStep == TutorialGameRules.TutorialStep.KillBoss, 10f, 0.05f);
        shows("tutorial_kill_boss_lbl");
        next();
        RunUntil(() => rules.enemiesInstances.Count > 0, 5f, 0.05f);
        // The boss is the only enemy, with id 11003.
        Assert.Equal(11003, rules.enemiesInstances.Single().id);
        Kill(rules);
        shows("tutorial_finished_lbl");
        // Completing the tutorial is saved at once.
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial_completed"));
        next();
        Host.Run(1f, 0.1f);
        // After the last page the selected map loads.
        Assert.Equal("map01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // The map's own in-game screen: a new one, with no tutorial and the pause button shown.
        Assert.True(ui == null && Object.FindObjectOfType<UITutorialEasy>() == null && Text(Screen<UIIngame>(), "PauseButton") != null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void MissionStartsOneSecondInCountsKillsPaysPrizeAtGoalAndNextStartsFiveSecondsLater()
    {
        var rules = Play();
        // At 0.9 s there is no mission yet; by 1.1 s there is one.
        Host.Run(0.9f, 0.1f);
        Assert.Null(MissionsManager.Instance.currentMission);
        Host.Run(0.2f, 0.1f);
        var mission = MissionsManager.Instance.currentMission;
        var steps = new List<float>();
        RunUntil(() =>
        {
            // Polls with no enemy alive only wait.
            if (rules.enemiesInstances.Count == 0) return false;
            Kill(rules);
            steps.Add(mission.stepCounter);
            return mission.isMissionComplete;
        }, 20f, 0.05f);
        // The counter grows by one per kill up to stepNumber; a 3-kill goal gives 1, 2, 3.
        Assert.Equal(Enumerable.Range(1, (int)mission.stepNumber).Select(i => (float)i), steps);
        // Both goals (3 and 5 kills) end a horde, whose coins are paid too.
        Assert.Equal(1000f + rules.gameData.coins + Prize(mission), Coins);
        Assert.Equal(Coins, SavedCoins);
        // A completed mission is cleared at once.
        Assert.Null(MissionsManager.Instance.currentMission);
        // The next mission appears between 4.9 and 5.1 s later and starts at a count of 0.
        Host.Run(4.9f, 0.1f);
        Assert.Null(MissionsManager.Instance.currentMission);
        Host.Run(0.2f, 0.1f);
        Assert.True(mission == null && MissionsManager.Instance.currentMission.stepCounter == 0f);
        Assert.Empty(Host.Errors);
    }
}
