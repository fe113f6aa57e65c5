/*
 * Drives SampleScene through the shared GameTest helpers: each test seeds PlayerPrefs in the Start
 * callback, advances the game with Do commands such as waits, clicks, pause and quit, then reads
 * PlayerState and the shown UI. Ad outcomes are fixed up front through Advertisement.HostResult
 * and random offers through UnityEngine.Random.InitState, so runs are repeatable. The save tests
 * point EngineHost.PrefsFile at a fresh temp file, read it back as JSON text and delete it.
 * Several tests end by asserting that the log holds no exception.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scenes
{
    // Level reward, boss reward, bonuses, time travel, pause/resume/quit with idle income, save and load.
    public class RewardsAndTimeTests : GameTest
    {
        /// <summary>
        /// Reads the live state on each access, so a value copied into a local is a snapshot to
        /// compare against after an action.
        /// </summary>
        static ulong Money => PlayerState.GameState.Money;
        /// <summary>
        /// Shown is true when Commands.Find returns an object for the name; the assertions rely on
        /// hidden panels and buttons not being returned.
        /// </summary>
        static bool Shown(string name) => Commands.Find(name) != null;
        /// <summary>
        /// True only while the ad button's animator, layer 0, is in the ShowAdButton state; it
        /// throws if adsButton cannot be found.
        /// </summary>
        static bool Pulsing => Commands.Find("adsButton").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ShowAdButton");

        [Fact]
        public void PendingLevelReward_ClaimButtonOpensTheDialogWhichPaysItOnce()
        {
            // A pending reward of 500 is seeded as a string pref, and the claim button is expected
            // to be shown after one second.
            Start("SampleScene", () => PlayerPrefs.SetString("levelReward", "500"));
            Do("wait 1");
            Assert.True(Shown("getRewardButton"));
            Assert.Equal("", Do("click getRewardButton"));
            Assert.True(Shown("levelPanel"));
            Assert.False(Shown("getRewardButton"));
            // The dialog offers the pending 500 as the regular payout and 2 x 500 = 1000 as the
            // double one.
            Assert.StartsWith("regularRewardText: 500<", Do("text regularRewardText"));
            Assert.StartsWith("doubleRewardText: 1000<", Do("text doubleRewardText"));
            // Money is captured after the dialog opens, so the check below isolates what the
            // regular button pays.
            var money = Money;

            Assert.Equal("", Do("click regularRewardButton", "wait 1"));
            Assert.Equal(money + 500, Money);
            // Paying clears the pending reward to zero, which is why the claim button stays hidden
            // afterwards.
            Assert.Equal(0ul, PlayerState.GameState.LevelReward);
            Assert.False(Shown("levelPanel"));
            Assert.False(Shown("getRewardButton"));
        }

        /// <summary>
        /// Each row sets premium_ads (1 means an ad is shown), the ad result, the amount paid and
        /// the amount left pending; with 500 pending the double payout is 1000.
        /// </summary>
        [Theory]
        [InlineData(1, ShowResult.Finished, 1000, 0)]   // the ad is watched: twice the reward
        [InlineData(1, ShowResult.Skipped, 0, 500)]     // skipped: nothing paid, the reward stays pending
        [InlineData(0, ShowResult.Failed, 1000, 0)]     // ads off: twice the reward at once, no ad
        public void DoubleReward_PaysTwiceThroughAnAdOrAtOnceWithAdsOff(int ads, ShowResult result, int paid, int pending)
        {
            // The host result is set before Start so the ad shown during the double claim resolves
            // to that outcome.
            Advertisement.HostResult = result;
            Start("SampleScene", () => { PlayerPrefs.SetString("levelReward", "500"); PlayerPrefs.SetInt("premium_ads", ads); });
            var money = Money;
            Assert.Equal("", Do("click getRewardButton", "click doubleRewardButton", "wait 1"));

            Assert.Equal(money + (ulong)paid, Money);
            Assert.Equal((ulong)pending, PlayerState.GameState.LevelReward);
            Assert.False(Shown("levelPanel"));
            // The claim button comes back only while something is still pending, as in the skipped
            // row, where 500 remains.
            Assert.Equal(pending > 0, Shown("getRewardButton"));
            // An Advertisement.Show line in the log proves an ad ran; with premium_ads 0 none may
            // appear.
            Assert.Equal(ads == 1, Log.ToString().Contains("Advertisement.Show"));
        }

        /// <summary>
        /// Each row closes the boss panel a different way; only the double button pays the doubled
        /// 8 crystals, while the regular button and pausing pay 4.
        /// </summary>
        [Theory]
        [InlineData("click regularRewardButton", 4)]
        [InlineData("click doubleRewardButton", 8)]   // after the ad
        [InlineData("pause", 4)]                      // pausing pays an open panel
        public void BossDayEnd_ShowsCrystalsMoneyAndPicture_AndPays(string how, int crystals)
        {
            Start("SampleScene", () =>   // the shooter and the mortar win the boss level in about 10 s
            {
                PlayerPrefs.SetInt("day", 5); PlayerPrefs.SetInt("level", 5);
                PlayerPrefs.SetInt("StandardShooter_weaponLevel", 20); PlayerPrefs.SetInt("Mortar_weaponLevel", 20);
            });
            // Allows up to 30 one-second steps for the boss level to end, stopping as soon as the
            // panel appears.
            for (int i = 0; i < 30 && !Shown("bossPanel"); i++) Do("wait 1");
            Assert.True(Shown("bossPanel"));
            // Winning the day-5 boss level has already advanced the day to 6 by the time the panel
            // shows.
            Assert.Equal(6, PlayerState.GameState.Day);
            Assert.StartsWith("regularCrystalRewardText: 4<", Do("text regularCrystalRewardText"));   // 2 x (5 / 2)
            Assert.StartsWith("doubleCrystalRewardText: 8<", Do("text doubleCrystalRewardText"));
            Assert.StartsWith("moneyRewardText: 500<", Do("text moneyRewardText"));                    // Boss5's money
            Assert.Equal("Boss5Big", Commands.Find("bossImage").GetComponent<Image>().sprite.name);
            var (jewels, money) = (PlayerState.Jewels, Money);

            // All three ways pay the same 500 money; only the crystal count differs.
            Assert.Equal("", Do(how));
            Assert.Equal(jewels + crystals, PlayerState.Jewels);
            Assert.Equal(money + 500, Money);
            Assert.False(Shown("bossPanel"));
            // Resuming and waiting afterwards must not pay the panel again, so the jewel total
            // stays at the first payout.
            Do("resume", "wait 1");
            Assert.Equal(jewels + crystals, PlayerState.Jewels);   // paid once
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void AdBonus_PulsesAfterCooldown_WaitsUntilStarted_ThenCountsDownAndMultiplies()
        {
            Start("SampleScene");
            // The button is not pulsing after 60 s but is after 68 s, so its cooldown ends inside
            // that window.
            Do("wait 60");
            Assert.False(Pulsing);
            Do("wait 8");
            Assert.True(Pulsing);

            UnityEngine.Random.InitState(1);   // the offer roll: 24, damage
            // Clicking the pulsing button opens the offer dialog and stops the pulse.
            Do("click adsButton");
            Assert.False(Pulsing);
            Assert.Contains("150% Damage!", Do("text adsBonusInfo"));
            // Accepting the damage offer stores one waiting bonus whose total stays at 1, the
            // neutral multiplier, until it is started by hand.
            Do("click getBonusButton", "wait 2");
            Assert.False(Shown("adsDialog"));
            Assert.Single(PlayerState.DamageBonuses);
            Assert.Equal(1f, PlayerState.DamageBonuses.TotalBonus);   // waits until started
            Assert.True(Shown("newBonusMark"));
            Assert.True(Shown("bonusesHint"));
            Assert.False(Shown("damageBonusIndicator"));

            Do("click openBonusesButton");
            Assert.False(Shown("bonusesHint"));
            Assert.True(Shown("bonusesWindow"));
            Assert.Equal("bonusDesc: Dmg x1.5", Do("text bonusDesc").Trim());
            // Starting the bonus raises the total to 1.5, so a base damage of 10 becomes 15, and
            // three seconds off the timer leave 14:57.
            Do("click startButton", "wait 3");
            Assert.Equal(1.5f, PlayerState.DamageBonuses.TotalBonus);
            Assert.Equal(15f, PlayerState.CalculateDamage(10));
            Assert.Equal("remainingTime: 14:57", Do("text remainingTime").Trim());
            Assert.True(Shown("damageBonusIndicator"));
            Assert.False(Shown("newBonusMark"));
        }

        /// <summary>
        /// Each row fixes the seed that picks the offer; granted is built from the counts of
        /// damage, money and fire-speed bonuses, followed by the jewel total.
        /// </summary>
        [Theory]
        [InlineData(1, 1, ShowResult.Finished, "150% Damage!", "1000")]
        [InlineData(5, 1, ShowResult.Finished, "Money x2", "0100")]
        [InlineData(0, 1, ShowResult.Finished, "Fire Speed x2", "0010")]
        [InlineData(4, 1, ShowResult.Finished, "+9 Jewels!", "0009")]
        [InlineData(1, 1, ShowResult.Skipped, "150% Damage!", "0000")]   // a skipped ad grants nothing
        [InlineData(5, 0, ShowResult.Failed, "Money x2", "0100")]        // ads off: granted at once
        public void AdOffer_GrantsTheOfferedBonusOnlyAfterAFinishedAd(int seed, int ads, ShowResult result, string offer, string granted)
        {
            Advertisement.HostResult = result;
            Start("SampleScene", () => PlayerPrefs.SetInt("premium_ads", ads));
            Do("wait 1");   // the level 1 countdown: nothing else rolls
            // The seed is set just before the click so that the offer roll is fixed.
            UnityEngine.Random.InitState(seed);
            Do("click adsButton");
            Assert.Contains(offer, Do("text adsBonusInfo"));
            Do("click getBonusButton", "wait 1");

            // A fresh state starts with 0 jewels, so "0009" reads as no bonuses and 9 jewels, and
            // "0000" as nothing granted.
            Assert.Equal(granted, $"{PlayerState.DamageBonuses.Count()}{PlayerState.MoneyBonuses.Count()}{PlayerState.AtkSpeedBonuses.Count()}{PlayerState.Jewels}");
            Assert.False(Shown("adsDialog"));
        }

        [Fact]
        public void StartedBonus_ExpiresInTheTimeLoop()
        {
            // The pref holds a money bonus that is already started with 3 seconds left, so it
            // counts as active straight after loading.
            Start("SampleScene", () => PlayerPrefs.SetString("money_bonusContainer",
                "{\"waiting\":[],\"active\":[{\"value\":2,\"remainingTime\":3,\"started\":true}]}"));
            Do("wait 1");
            Assert.True(Shown("moneyBonusIndicator"));
            Assert.Equal(2f, PlayerState.MoneyBonuses.TotalBonus);
            // About 4 s in all have passed, so the timer has run out, the indicator hides and the
            // multiplier falls back to 1.
            Do("wait 3");
            Assert.False(Shown("moneyBonusIndicator"));
            Assert.Equal(1f, PlayerState.MoneyBonuses.TotalBonus);
        }

        [Fact]
        public void TimeTravel_ResetsToDayOneWithTheRewards()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("day", 25); PlayerPrefs.SetInt("level", 3);
                PlayerPrefs.SetInt("Journal.So we can do that?!", 1);   // reached before: no achievement jewels now
                PlayerPrefs.SetInt("StandardShooter_weaponLevel", 7); PlayerPrefs.SetInt("Manual_weaponLevel", 9);
            });
            // The time-travel panel shows what a reset would pay before anything is confirmed.
            Do("wait 1", "click timeTravelButton");
            Assert.Equal("damageBonus: +125%", Do("text damageBonus").Trim());   // 2 - 1 + 0.05 x 5
            Assert.Equal("jewelBonus: +38", Do("text jewelBonus").Trim());       // 8 + 5 / 10 -> 8, + 30
            // A shooter instance exists before the reset because its weapon level is 7.
            Assert.True(Shown("StandardShooter(Clone)"));
            var jewels = PlayerState.Jewels;

            // Confirming resets day and level to 1, adds the 38 jewels once and counts one reset;
            // the stored damage bonus becomes 1 + 1.25 = 2.25.
            Assert.Equal("", Do("click resetButton", "click ConfirmationButton"));
            Assert.Equal((1, 1, jewels + 38, 1), (PlayerState.GameState.Day, PlayerState.GameState.Level, PlayerState.Jewels, PlayerState.ResetNumber));
            Assert.Equal(2.25f, PlayerState.ResetDamageBonus, 4);
            // Weapon levels drop to 0 for the shooter and to 1 for the manual gun, so no shooter
            // clone remains a second later.
            Assert.Equal((0, 1), (PlayerState.GameState.Weapons[WeaponType.StandardShooter].weaponLevel, PlayerState.GameState.Weapons[WeaponType.Manual].weaponLevel));
            Do("wait 1");
            Assert.False(Shown("StandardShooter(Clone)"));
            Assert.False(Shown("finalDialog"));

            // The final dialog is absent one second after the reset and present two seconds later,
            // showing the same +38 as the panel.
            Do("wait 2");
            Assert.True(Shown("finalDialog"));
            Assert.Equal("jewelReward: +38", Do("text jewelReward").Trim());
            // Claiming closes both the final dialog and the time-travel panel.
            Do("click claimButton");
            Assert.False(Shown("finalDialog"));
            Assert.False(Shown("timeTravelPanel"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }
    
        [Fact]
        public void PauseCancelsPlacementAndSaves_ResumePaysIdleIncomeAndLevels_QuitSaves()
        {
            // A unique temp path keeps this save file apart from other tests and runs.
            EngineHost.PrefsFile = Path.Combine(Path.GetTempPath(), "tC-" + Guid.NewGuid() + ".json");
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("day", 2); PlayerPrefs.SetInt("Mine_manualWeaponLevel", 1); PlayerPrefs.SetInt("organizedidle", 0);
                PlayerPrefs.SetFloat("incomePerSecond", 10); PlayerPrefs.SetFloat("damagePerSecond", 1e6f);
            });
            var manager = Player.Instance.ManualWeaponManager;
            // Opening the usables tab and using the first slot puts the manual weapon manager into
            // grid placement mode.
            Do("wait 1", "click usablesWeapnsButton", "click useButton 1");
            Assert.True(manager.GridPlacemantMode);
            var stock = PlayerState.GameState.ManualWeapons[ManualWeaponType.Mine].count;

            // Pausing leaves placement mode without placing a mine or spending stock, keeps
            // timeScale at 1 and writes the save file, which already holds day 2.
            Do("pause", "wait 0.1");
            Assert.False(manager.GridPlacemantMode);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown("Mine(Clone)"));
            Assert.Equal(stock, PlayerState.GameState.ManualWeapons[ManualWeaponType.Mine].count);
            Assert.Contains("\"day\": 2", File.ReadAllText(EngineHost.PrefsFile));

            // Moving LastActive back one hour makes resuming see 3600 s of absence.
            PlayerState.LastActive = DateTime.Now.AddHours(-1);   // an hour away
            var money = Money;
            Do("resume", "wait 1");
            Assert.Equal(money + 10800, Money);                   // 30 % x 10/s x 3600 s
            Assert.Equal((5, 5), (PlayerState.GameState.Day, PlayerState.GameState.Level));   // up to the boss, not past
            Assert.True(Shown("idleIncomeDialogWindow"));
            Assert.StartsWith("incomeValue: 10800<", Do("text incomeValue"));
            Assert.Equal("progressedValue: Passed <b>13</b> levels", Do("text progressedValue").Trim());

            // Money is read just before quitting so that the saved string can be matched exactly.
            money = Money;
            Do("quit");
            var saved = File.ReadAllText(EngineHost.PrefsFile);
            // The temp file is deleted before the assertions, so a failing check still leaves
            // nothing behind.
            File.Delete(EngineHost.PrefsFile);
            Assert.Contains($"\"money\": \"{money}\"", saved);
            Assert.Contains("\"day\": 5", saved);
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void SaveAndLoad_RoundTripThroughThePrefsFile()
        {
            // The path is kept in a local because it is set again after the engine reset below.
            var file = Path.Combine(Path.GetTempPath(), "tC-" + Guid.NewGuid() + ".json");
            EngineHost.PrefsFile = file;
            Start("SampleScene", () =>
            {
                // The seeded prefs give State() distinct values for day, level, money, pending
                // reward, jewels, suit, the mine, the Zombie2 entry, three flags and one waiting
                // damage bonus.
                PlayerPrefs.SetInt("day", 7); PlayerPrefs.SetInt("level", 3); PlayerPrefs.SetString("money", "5000");
                PlayerPrefs.SetString("levelReward", "120"); PlayerPrefs.SetInt("jewels", 40); PlayerPrefs.SetInt("suit", 2);
                PlayerPrefs.SetInt("Mine_manualWeaponLevel", 2); PlayerPrefs.SetInt("Mine_manualCount", 1); PlayerPrefs.SetInt("Zombie2", 10);
                PlayerPrefs.SetInt("premium_ads", 0); PlayerPrefs.SetInt("fatking", 0); PlayerPrefs.SetInt("organizedidle", 0);
                PlayerPrefs.SetString("damage_bonusContainer", "{\"waiting\":[{\"value\":1.5,\"remainingTime\":900}],\"active\":[]}");
            });
            // The upgrade raises the shooter from 0 to level 1, a value not present in the seeded
            // prefs, so after the restart it can only come from the save.
            Do("wait 1", "click upgradeButton 2");   // the shooter to level 1
            // Joins the checked fields into one string in a fixed order so that a single equality
            // compares them all; Single() requires exactly one damage bonus.
            string State() => string.Join(",", PlayerState.GameState.Day, PlayerState.GameState.Level, Money, PlayerState.GameState.LevelReward,
                PlayerState.GameState.Weapons[WeaponType.StandardShooter].weaponLevel, PlayerState.GameState.ManualWeapons[ManualWeaponType.Mine].weaponLevel,
                PlayerState.GameState.ManualWeapons[ManualWeaponType.Mine].count, PlayerState.Jewels, PlayerState.Suits.SelectedSuit,
                PlayerState.DefeatedCats["Zombie2"], PlayerState.ShowAds, PlayerState.FatKing, PlayerState.OrganizedIdle,
                PlayerState.DamageBonuses.Single().value);
            var before = State();
            Assert.StartsWith("7,3,", before);
            // In State's order this fragment is shooter level 1, mine level 2, mine count 1 and 40
            // jewels.
            Assert.Contains(",1,2,1,40,", before);
            Do("quit");
            var quitAt = PlayerState.LastActive;

            // A restart: a fresh engine and state, then the file.
            EngineHost.Reset();
            // State is rebuilt and loaded after the engine reset, and day 1 confirms that nothing
            // carried over in memory.
            PlayerState.GameState = new GameState();
            PlayerState.DefeatedCats.Clear();
            PlayerState.Load();
            Assert.Equal(1, PlayerState.GameState.Day);
            GameScenes.Register();
            // The path is set again before Start, so the scene loads the saved game from the file.
            EngineHost.PrefsFile = file;
            Start("SampleScene");
            Do("wait 1");
            // The file is removed once the scene has loaded it.
            File.Delete(file);

            Assert.Equal(before, State());
            // LastActive comes back within one second of the quit time.
            Assert.InRange(PlayerState.LastActive, quitAt.AddSeconds(-1), quitAt.AddSeconds(1));
            Assert.True(Shown("StandardShooter(Clone)"));
        }

        [Fact]
        public void LevelReward_SumsLevelAndDayRewards_ABossDayGoesToThePanelInstead()
        {
            Start("SampleScene");
            Do("wait 1");
            var rewards = Commands.Find("lvlRewardController").GetComponent<LevelRewardController>();
            // 300 money over 100 s of play gives the 3 per second that each reward is scaled by.
            PlayerState.GameState.MoneyInCurrentPlay = 300;
            PlayerState.GameState.PlayTime = 100;   // 3 money per second
            rewards.AddToLevelReward(2);            // 3 x 45 + 10
            rewards.AddToLevelReward(3);
            rewards.AddToDayReward(4);              // 3 x 90
            // 145 each for levels 2 and 3 plus 270 for day 4 gives 560.
            Assert.Equal(145ul + 145 + 270, PlayerState.GameState.LevelReward);

            rewards.AddToDayReward(15);             // a boss day: its panel, nothing pending
            Assert.Equal(560ul, PlayerState.GameState.LevelReward);
            Assert.True(Shown("bossPanel"));
            Assert.StartsWith("regularCrystalRewardText: 14<", Do("text regularCrystalRewardText"));   // 2 x (15 / 2)
            Assert.StartsWith("moneyRewardText: 1500<", Do("text moneyRewardText"));
            Assert.Equal("Boss15Big", Commands.Find("bossImage").GetComponent<Image>().sprite.name);

            rewards.AddToDayReward(205);            // past the last boss: a day reward again
            // The day reward of 3 x 90 = 270 is added again: 560 + 270 = 830.
            Assert.Equal(830ul, PlayerState.GameState.LevelReward);
        }
    }
}
