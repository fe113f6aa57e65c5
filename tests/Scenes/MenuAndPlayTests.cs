/*
 * Exercises the menu scene and the game scene end to end: each test seeds PlayerPrefs before the
 * scene starts, drives it with Do commands and WaitFor polls, then reads scene objects,
 * PlayerState and the log. Find, Text and Count are thin helpers over Commands that look objects
 * up by name; Text reads either a legacy UI Text or a TextMeshPro label. Most tests end by
 * checking that the log holds no "Exception", so errors logged during frames also fail the test.
 */
using System;
using System.Linq;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using HamsterZombies.Zombies;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests.Scenes
{
    // The menu, the game's start, level play, the manual gun, progression and losing.
    public class MenuAndPlayTests : GameTest
    {
        /// <summary>
        /// activeOnly skips hidden objects by default; n picks the n-th match, counted from 1.
        /// </summary>
        static GameObject Find(string name, int n = 1, bool activeOnly = true) => Commands.Find(name, n, activeOnly);

        // The text of the N-th object named NAME, shown or hidden.
        static string Text(string name, int n = 1)
        {
            // Inactive objects are included in the search, so labels on hidden panels can still be
            // read.
            var go = Find(name, n, false);
            // A legacy UI Text wins when present; otherwise the TextMeshProUGUI text is read.
            return go.GetComponent<Text>() ? go.GetComponent<Text>().text : go.GetComponent<TextMeshProUGUI>().text;
        }

        /// <summary>
        /// Matches the exact name over every object Commands.All returns; activeInHierarchy also
        /// leaves out children of disabled parents.
        /// </summary>
        static int Count(string name, bool activeOnly = true) => Commands.All().Count(g => g.name == name && (!activeOnly || g.activeInHierarchy));

        /// <summary>
        /// A property, so it always reads the current PlayerState.GameState, which starting a
        /// challenge sets to a CustomGameState.
        /// </summary>
        static GameState State => PlayerState.GameState;

        // A saved, started x2 bonus with 3700 s left.
        internal const string ActiveBonus = "{\"waiting\":[],\"active\":[{\"value\":2.0,\"remainingTime\":3700.0,\"started\":true}]}";

        static Vector3 KingPosition => Find("hamsterKing").transform.position;

        [Fact]
        public void StartGame_ReloadsTheSave_ShowsTheLoadingPercentage_AndLoadsTheGameScene()
        {
            Start("MenuScene", () => { PlayerPrefs.SetInt("day", 4); PlayerPrefs.SetInt("level", 2); PlayerPrefs.SetString("money", "123"); });
            Do("wait 0.1");
            State.Day = 9;   // changed in the menu since launch: the button reloads the save

            Do("click startGame");
            // The loading screen must be up before the load finishes.
            Assert.True(Shown("_LoadingScreen"));
            Do("wait 0.04");
            // 0.04 s in, the regex admits 10% to 99% only, so the load has started but not
            // finished.
            Assert.Matches("^[1-9][0-9]%$", Text("_ProgressNumber"));

            Do("wait 1");
            Assert.NotNull(Object.FindObjectOfType<Player>());
            Assert.Null(Find("menu"));
            // Day 4 from the save, not the 9 set in the menu.
            Assert.Equal(4, State.Day);
            // Shown as level/levels of the day: level 2 of 4 on day 4.
            Assert.Equal("2/4", Text("levelLabel"));
            Assert.Equal("123", Text("moneyLabel"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void Challenges_ListsOnePanelPerMode_LocksByDay_Closes_AndStartsTheChosenMode()
        {
            Start("MenuScene", () => PlayerPrefs.SetInt("day", 1));
            Do("click showChallenges", "wait 0.1");

            Assert.Equal(2, Count("ChallengePanel(Clone)"));
            Assert.Equal(new[] { "Warm Up", "Against the Clock" }, new[] { Text("title", 1), Text("title", 2) });
            Assert.StartsWith("Two short waves", Text("description", 1));
            Assert.Equal("20", Text("reward", 2));
            Assert.False(Shown("requiredDayPanel", 1));   // required day 1, day 1: open
            Assert.True(Shown("requiredDayPanel", 2));    // required day 5: locked
            Assert.Equal("Rech day 5\nin Main Game", Text("requiredDayInfo", 2));

            Do("click closeButton");
            Assert.False(Shown("challengesList"));

            // Reopens the list and starts the first mode, "Warm Up".
            Do("click showChallenges", "click startChallenge 1", "wait 1");
            var mode = Assert.IsType<CustomGameState>(State).CurrentGameMode;
            Assert.Equal("Warm Up", mode.Title);
            Assert.Same(mode, PlayerState.CurrentChallenge);
            Assert.NotNull(Object.FindObjectOfType<Player>());
            // The challenge's own starting money, not the main game's.
            Assert.Equal(50ul, State.Money);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void GameStart_BuildsTheSlots_LoadsTheSave_ServesIdleIncome_AndCountsLevelOneDown()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("day", 3);
                PlayerPrefs.SetInt("StandardShooter_weaponLevel", 2);
                PlayerPrefs.SetInt("suit", 1);   // army
                // A nonzero value marks Zombie2 as defeated in DefeatedCats.
                PlayerPrefs.SetInt("Zombie2", 10);
                PlayerPrefs.SetInt("Mine_manualWeaponLevel", 3);
                PlayerPrefs.SetFloat("set_music", 0.4f);
                PlayerPrefs.SetFloat("incomePerSecond", 10f);
                // One hour away, stored as a file-time string, the form lastActive is read in.
                PlayerPrefs.SetString("lastActive", DateTime.Now.AddHours(-1).ToFileTime().ToString());
                PlayerPrefs.SetString("damage_bonusContainer", ActiveBonus);
            });
            EngineHost.Resume();   // as the engine does after Awake: Start serves the idle time, once
            Do("wait 0.2");
            Assert.Contains("Store initialised", Log.ToString());

            // Both counts include hidden slots.
            Assert.Equal(7, Count("WeaponSlot(Clone)", false));
            Assert.Equal(8, Count("ManualSlot(Clone)", false));
            Assert.True(Shown("StandardShooter(Clone)"));
            Assert.Null(Find("Shotgun(Clone)"));
            Assert.Equal("suitSoldier", Find("StandardShooter(Clone)").GetComponentsInChildren<SpriteRenderer>().Single(r => r.name == "hamster").sprite.name);
            Assert.True(PlayerState.DefeatedCats["Zombie2"]);
            Assert.False(PlayerState.DefeatedCats["Zombie1"]);
            Assert.Equal(0.4f, AudioListener.volume, 3);
            // 10/s x 3600 s x 30 % = 10800; the range allows a few more seconds of drift.
            Assert.InRange(State.Money, 10800ul, 10803ul);              // 30 % of 10/s over the hour away
            Assert.Equal(2, State.ManualWeapons[ManualWeaponType.Mine].count);   // restocked: ceil(3 / 2)
            Assert.Equal(2, Find("bossMarker").transform.GetSiblingIndex());     // the boss of day 5, two days ahead

            // The start countdown shows 5 and drops by one each second, and no zombie spawns while
            // it runs.
            Assert.Equal("5", Text("delayedStartCount"));
            Do("wait 1");
            Assert.Equal("4", Text("delayedStartCount"));
            Assert.Equal(0, Count("Zombie1(Clone)"));
            // 1 + 4.5 s is past the 5 s countdown, so the level is running.
            Do("wait 4.5");
            Assert.True(Object.FindObjectOfType<ZombieController>().LevelInProgress);
            Assert.True(WaitFor(() => Count("Zombie1(Clone)") + Count("Zombie2(Clone)") > 0, 2));
            Assert.InRange(PlayerState.DamageBonuses.activeBonuses.Single().remainingTime, 90f, 96f);   // less the hour away and the time loop's 6 s
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void LevelPlay_ZombiesWalkToTheKing_TheShooterKillsThem_KillsPayTimesTheMoneyBonus_TheLastWins()
        {
            // A x2 money bonus is active from the start.
            Start("SampleScene", () => { PlayerPrefs.SetInt("StandardShooter_weaponLevel", 1); PlayerPrefs.SetString("money_bonusContainer", ActiveBonus); });

            Assert.True(WaitFor(() => Count("Zombie1(Clone)") > 0, 8));
            var zombie = Find("Zombie1(Clone)");
            float startY = zombie.transform.position.y;
            Do("wait 0.5");
            Assert.True(zombie.transform.position.y < startY);   // walking down toward the king

            Assert.True(WaitFor(() => State.Money > 0, 15));
            Assert.Equal(10ul, State.Money);                      // reward 5 x bonus 2
            Assert.Contains(Commands.All(), g => g.name == "FloatingText(Clone)" && g.activeInHierarchy
                && g.GetComponentInChildren<TextMeshProUGUI>().text.StartsWith("+10"));
            Assert.True(Count("ZombieBlood(Clone)") > 0);
            // One of day 1's three zombies killed fills a third of the bar.
            Assert.Equal(1f / 3, Find("_FillBar").GetComponent<Image>().fillAmount, 3);

            Assert.True(WaitFor(() => State.Day == 2, 30));     // the last of the 3 kills wins day 1's only level
            // 3 kills x 10.
            Assert.Equal(30ul, State.Money);
            Assert.Equal(1, State.Level);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Theory]
        [InlineData("Shotgun", null)]
        [InlineData("Mortar", "missile(Clone)")]
        [InlineData("Cannon", "cannonExplosion(Clone)")]
        [InlineData("Laser", null)]                 // through its animation events
        [InlineData("HamsterBall", "ball(Clone)")]
        public void LevelPlay_EachOtherAutomaticWeaponAloneClearsDayOne(string weapon, string shot)
        {
            // Only this weapon, at level 1, and no bonus, so each kill pays 5.
            Start("SampleScene", () => PlayerPrefs.SetInt(weapon + "_weaponLevel", 1));

            Assert.True(WaitFor(() => State.Day == 2, 30));
            Assert.Equal(15ul, State.Money);   // 3 kills x 5
            // Where a weapon fires a projectile or explosion, at least one instance must exist,
            // counted even if hidden by now.
            if (shot != null) Assert.True(Count(shot, false) > 0);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void ManualGun_ATapMovesTheTargetByTheAimOffsets_AndHitsTheZombieUnderIt()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("day", 2);
                PlayerPrefs.SetFloat("set_horizontal", 0.5f);
                // A tap is shifted by +0.5 in x and -0.5 in y, so the tap below lands the target
                // exactly on the zombie.
                PlayerPrefs.SetFloat("set_vertical", -0.5f);
            });
            Assert.True(WaitFor(() => Count("Zombie1(Clone)") > 0, 8));
            var zombie = Find("Zombie1(Clone)").GetComponent<Zombie>();
            float life = zombie.Life;

            var p = zombie.transform.position;
            // Invariant formatting keeps a dot as the decimal point in any culture, so the command
            // reads the numbers.
            Do(FormattableString.Invariant($"tap {p.x - 0.5f} {p.y + 0.5f}"));

            var target = Find("shootTarget").transform.position;
            Assert.Equal(p.x, target.x, 2);
            Assert.Equal(p.y, target.y, 2);
            Assert.Equal(life - 10f, zombie.Life, 3);            // the manual gun at level 1: 5 x 2
            Assert.True(zombie.Alive);

            Do("tap 2.5 -1");                                     // empty field: the target moves, nothing is hit
            // A tap at x 2.5 moves the target to 3 by the same +0.5 offset.
            Assert.Equal(3f, Find("shootTarget").transform.position.x, 2);
            Assert.Equal(life - 10f, zombie.Life, 3);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void Progression_WonLevelsShowTheirBanners_AddTheLevelReward_ThenTheDayEndsIntoTheNext()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 4); PlayerPrefs.SetInt("level", 3); PlayerPrefs.SetInt("StandardShooter_weaponLevel", 20); });
            State.PlayTime = 1e6f;
            // 1e7 money over 1e6 s of play sets the average of 10 money a second that level
            // rewards are derived from.
            State.MoneyInCurrentPlay = 10_000_000;   // 10 money per second

            // Level 3 is won; level 4 is day 4's last.
            Assert.True(WaitFor(() => State.Level == 4, 40));
            Assert.True(Shown("levelBanner"));
            Assert.Equal("Final level!", Text("levelText"));
            Assert.InRange(State.LevelReward, 455ul, 460ul);        // 10/s x 45 + 10

            var reward = State.LevelReward;
            Assert.True(WaitFor(() => State.Day == 5, 40));
            Assert.Equal(1, State.Level);
            Assert.InRange(State.LevelReward - reward, 895ul, 900ul); // the day reward: 10/s x 90
            Do("wait 6");
            Assert.True(Shown("dayBanner"));
            // The second dayLabel is the one on the day banner.
            Assert.Equal("Day 5", Text("dayLabel", 2));
            Assert.Equal("Boss day!", Text("bossInfo"));
            // Reaching day 5 records this journal entry as 1.
            Assert.Equal(1, PlayerPrefs.GetInt("Journal.Lasting whole week"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Theory]
        [InlineData(4, 2, "Level 2")]
        [InlineData(5, 5, "Boss incoming!")]   // a boss day's last level
        public void Progression_ALevelStartsWithItsBanner(int day, int level, string banner)
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", day); PlayerPrefs.SetInt("level", level); });
            Do("wait 0.2");
            Assert.True(Shown("levelBanner"));
            Assert.Equal(banner, Text("levelText"));
            Do("wait 3");
            Assert.False(Shown("levelBanner"));
        }

        [Fact]
        public void Losing_TheKingIsDraggedToTheExit_TheRewindPanelShows_ClosingItRewindsTheDay()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("day", 2);
                PlayerPrefs.SetInt("level", 2);
                PlayerPrefs.SetInt("Mine_manualWeaponLevel", 1);
                PlayerPrefs.SetInt("Mine_manualCount", 1);
            });
            Do("wait 0.2", "click usablesWeapnsButton", "click useButton 1");
            var cell = SampleScene.Cell(0, 0);
            // Places a mine on cell (0, 0) that the rewind must clear.
            Do(FormattableString.Invariant($"tap {cell.x} {cell.y}"), "click Confirm");
            Assert.True(Shown("Mine(Clone)"));

            Assert.True(WaitFor(() => KingPosition.y < -2.2f, 40));   // captured and dragged
            Assert.True(WaitFor(() => Shown("rewindControllerWindow"), 20));
            // The lost level is no longer in progress once the panel shows.
            Assert.False(Object.FindObjectOfType<ZombieController>().LevelInProgress);

            Do("click closeButton");
            // Closing the panel rewinds the day to level 1 and puts the king back at y -2.
            Assert.Equal(1, State.Level);
            Assert.Equal(2, State.Day);
            Assert.Equal(-2f, KingPosition.y, 2);
            Do("wait 0.1");
            // Weapons placed before the loss are removed by the rewind.
            Assert.Null(Find("Mine(Clone)"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // The boss-lost dialog: day 5's last level, no weapons.
        [Theory]
        [InlineData("jewelsButton", ShowResult.Finished, true)]    // 30 jewels buy the retry
        [InlineData("adsButton 2", ShowResult.Finished, true)]     // a watched ad buys it
        [InlineData("adsButton 2", ShowResult.Skipped, false)]     // a skipped ad goes to the rewind
        [InlineData("closeButton", ShowResult.Finished, false)]    // closing goes to the rewind
        public void BossLost_RetryForJewelsOrAnAd_GivesTheDamageBonusAndTheLevelAgain_ElseTheRewind(string button, ShowResult ad, bool retry)
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 5); PlayerPrefs.SetInt("level", 5); PlayerPrefs.SetInt("jewels", 30); });
            // Sets the result Advertisement reports for an ad shown in this test.
            Advertisement.HostResult = ad;
            // With no weapons the boss wins, and the boss-lost dialog shows instead of the rewind
            // panel.
            Assert.True(WaitFor(() => Shown("bossLostDialogWindow"), 60));
            Assert.False(Shown("rewindControllerWindow"));

            Do("click " + button);
            Assert.False(Shown("bossLostDialogWindow"));
            // A retry grants a 1.2 damage bonus lasting 300 s.
            Assert.Equal(retry, PlayerState.DamageBonuses.Any(b => b.value == 1.2f && b.remainingTime == 300));
            // Only the jewels button spends the 30 jewels.
            Assert.Equal(button == "jewelsButton" ? 0 : 30, PlayerState.Jewels);
            Assert.Equal(!retry, Shown("rewindControllerWindow"));
            if (!retry) Do("click closeButton");
            // A retry replays level 5; the rewind restarts the day at level 1.
            Assert.Equal(retry ? 5 : 1, State.Level);
            Assert.InRange(KingPosition.y, -2.1f, -1.9f);   // back on the throne
            Assert.True(WaitFor(() => Object.FindObjectOfType<ZombieController>().LevelInProgress, 6));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void BossLost_TheJewelsButtonIsDisabledBelowThePrice()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 5); PlayerPrefs.SetInt("level", 5); PlayerPrefs.SetInt("jewels", 29); });
            Assert.True(WaitFor(() => Shown("bossLostDialogWindow"), 60));

            // At 29 jewels, one below the price, Do reports that the button is not interactable
            // instead of clicking it.
            Assert.Contains("not interactable", Do("click jewelsButton"));
            Assert.True(Shown("bossLostDialogWindow"));
            Assert.Equal(29, PlayerState.Jewels);
        }

        [Theory]
        [InlineData(0, 0.5f)]
        [InlineData(1, 0.25f)]   // FatKing halves the dragging speed
        public void Losing_TheCapturedKingIsDraggedSlowerWithFatKing(int fatKing, float speed)
        {
            Start("SampleScene", () => PlayerPrefs.SetInt("fatking", fatKing));
            // Waits until the king has been dragged below y -2.1, that is captured, before reading
            // his agent's speed.
            Assert.True(WaitFor(() => KingPosition.y < -2.1f, 40));
            Assert.Equal(speed, Find("hamsterKing").GetComponent<NavMeshAgent2D>().speed, 3);
        }
    }
}
