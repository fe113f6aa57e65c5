using System;
using Example;
using HamsterZombies.Model;
using UnityEngine;
using Xunit;

namespace Tests.Scenes
{
    // The rules of the idle income served at start (Player.ServePlayerAFK / BeatenLevelsAfk).
    public class IdleRulesTests : GameTest
    {
        static string Ago(double seconds) => DateTime.Now.AddSeconds(-seconds).ToFileTime().ToString();

        static void StartAway(string lastActive, float income, float dps = 0, int day = 1, int level = 1, int organizedIdle = 0) =>
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetString("lastActive", lastActive);
                PlayerPrefs.SetFloat("incomePerSecond", income);
                PlayerPrefs.SetFloat("damagePerSecond", dps);
                PlayerPrefs.SetInt("day", day); PlayerPrefs.SetInt("level", level);
                PlayerPrefs.SetInt("organizedidle", organizedIdle);
            });

        [Theory]
        [InlineData(3 * 3600, 0, 10f, 21600, true)]    // capped at 2 h: 7200 x 10 x 30 %
        [InlineData(10 * 3600, 1, 10f, 86400, true)]   // OrganizedIdle caps at 8 h
        [InlineData(600, 0, 10f, 1800, true)]          // under the cap: 600 x 10 x 30 %
        [InlineData(600, 0, 0.5f, 90, false)]          // paid, but no dialog for 100 money or less
        [InlineData(120, 0, 10f, 360, false)]          // paid, but no dialog for 3 minutes or less
        [InlineData(-3600, 0, 10f, 0, false)]          // a clock set backwards pays nothing
        public void IdleMoney_IsThirtyPercentOfTheSavedIncome_Capped(int awaySeconds, int organizedIdle, float income, int money, bool dialog)
        {
            StartAway(Ago(awaySeconds), income, organizedIdle: organizedIdle);
            Do("wait 0.5");
            Assert.Equal((ulong)money, PlayerState.GameState.Money);
            Assert.Equal(dialog, Commands.Find("idleIncomeDialogWindow") != null);
            if (dialog) Assert.StartsWith($"incomeValue: {money}<", Commands.Run("text incomeValue"));
        }

        [Fact]
        public void IdleMoney_NeverSavedLastActive_BeforeYear1800_CountsAsNoTimeAway()
        {
            StartAway("0", 10f);   // file time 0 is the year 1601
            Do("wait 0.5");
            Assert.Equal(0ul, PlayerState.GameState.Money);
            Assert.Null(Commands.Find("idleIncomeDialogWindow"));
        }

        [Theory]
        [InlineData(4, 2, 1e6f, 8 * 3600, 5, 5, 7)]   // stops on the boss level: never past a boss
        [InlineData(5, 5, 1e6f, 8 * 3600, 5, 5, 0)]   // already at the boss
        [InlineData(6, 1, 1f, 8 * 3600, 6, 1, 0)]     // 80 % of the saved damage is too low for the level
        [InlineData(4, 2, 1e6f, 20, 4, 2, 0)]         // 80 % of 20 s is shorter than the level
        [InlineData(9, 9, 1e6f, 8 * 3600, 10, 10, 10)] // over the day's end into the boss day
        public void IdleLevels_BeatenWith80PercentOfTheSavedDamageAndTime(int day, int level, float dps, int away, int endDay, int endLevel, int beaten)
        {
            StartAway(Ago(away), 10f, dps, day, level, organizedIdle: 1);
            Do("wait 0.5");
            Assert.Equal((endDay, endLevel), (PlayerState.GameState.Day, PlayerState.GameState.Level));
            Assert.Contains($"Successfuly beaten : {beaten} levels", Log.ToString());
            if (away > 180) Assert.Equal($"progressedValue: Passed <b>{beaten}</b> levels", Commands.Run("text progressedValue"));
        }

        [Fact]
        public void IdleTime_CountsDownStartedBonuses()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetString("lastActive", Ago(600));
                PlayerPrefs.SetString("damage_bonusContainer",
                    "{\"waiting\":[{\"value\":2,\"remainingTime\":900}],\"active\":[{\"value\":1.5,\"remainingTime\":1000,\"started\":true},{\"value\":3,\"remainingTime\":500,\"started\":true}]}");
            });
            Do("wait 0.5");
            var active = Assert.Single(PlayerState.DamageBonuses.activeBonuses);
            Assert.InRange(active.remainingTime, 399f, 400f);   // 1000 - 600 s away (and the first tick of the time loop)
            Assert.Equal(900f, Assert.Single(PlayerState.DamageBonuses).remainingTime);   // waiting ones do not run
        }
    }
}
