using System;
using System.IO;
using System.Linq;
using HamsterZombies.Model;
using HamsterZombies.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Commands;

namespace Tests.Scenes
{
    public class ChallengeAndIntroTests : GameTest
    {
        static string Text(string name) => Do("text " + name).Trim();
        static GameObject Card(WeaponType t) => All().First(g => g.GetComponent<WeaponUpgradeButton>() is WeaponUpgradeButton b && b.WeaponType == t);
        static GameObject Card(ManualWeaponType t) => All().First(g => g.GetComponent<ManualWeaponUpgradeButton>() is ManualWeaponUpgradeButton b && b.WeaponType == t);

        [Fact]
        public void Challenge_AppliesTheMode_FiltersLockedWeapons_TimesAndCompletes()
        {
            Start("MenuScene", () => PlayerPrefs.SetInt("day", 5));
            Do("click showChallenges", "click startChallenge 2", "wait 0.5");   // "Against the Clock"
            var state = Assert.IsType<CustomGameState>(PlayerState.GameState);
            Assert.Equal("moneyLabel: 200", Text("moneyLabel"));
            Assert.Equal((2, true, false), (state.Weapons[WeaponType.StandardShooter].weaponLevel, Shown("StandardShooter(Clone)"), Shown("Mortar(Clone)")));

            Assert.False(Card(WeaponType.Mortar).activeSelf);               // locked at level 0
            Assert.True(Card(WeaponType.StandardShooter).activeSelf);        // given by the mode, free to upgrade
            Assert.Equal((true, false), (Card(ManualWeaponType.Mine).activeSelf, Card(ManualWeaponType.BarbedWire).activeSelf));
            Assert.Equal((false, null), (Find("premiumButton").GetComponent<Button>().interactable, Find("timeTravelButton")));
            // The last weapon type, the ball, is locked; the others keep the tab open.
            Assert.Equal((true, true), (Find("automaticWeaponsButton").GetComponent<Button>().interactable, Shown("weaponsScroll")));
            Do("click usablesWeapnsButton");
            Assert.Equal(("useCount: Use\n3", 2), (Text("useCount"), state.ManualWeapons[ManualWeaponType.Bomb].count));   // stock

            Assert.Equal(("timeLeft: Prepare: 00:09", "delayedStartCount: 10"), (Text("timeLeft"), Text("delayedStartCount")));
            Do("wait 10.5");
            Assert.Matches("^timeLeft: 01:5[89]$", Text("timeLeft"));
            Assert.True(WaitFor(() => Find("_FillBar").GetComponent<Image>().fillAmount > 0, 10), "no progress");   // against this level's total

            Assert.True(WaitFor(() => Shown("resultPanel"), 60), "timed out");
            Assert.Equal("_Title: Challenge Completed!", Text("_Title"));
            Assert.Equal((false, true, 0f), (Shown("_TryAgain"), Shown("_GoMenu"), Time.timeScale));
            Do("click _GoMenu", "wait 0.5");
            Assert.Equal((true, 1f), (Find("startGame") != null, Time.timeScale));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // Starts the one challenge of its own challenge file: no weapons (all locked), 2 s to prepare, 3 s to clear one tough cat.
        static void StartOwnChallenge()
        {
            var data = Directory.CreateTempSubdirectory("tD").FullName;
            File.Copy(Path.Combine(EngineHost.DataPath, "achievements.json"), Path.Combine(data, "achievements.json"));
            File.WriteAllText(Path.Combine(data, "Simple1.json"), @"[{ ""Title"": ""Sudden Death"", ""Description"": """", ""Reward"": 1, ""RequiredDay"": 1,
                ""Customs"": { ""TimeLimited"": true, ""Time"": 3, ""PrepTime"": 2, ""Money"": 0, ""KingSpeed"": 1 },
                ""AutomaticWeapons"": { ""upgradeLocks"": [true, true, true, true, true, true, true, true] }, ""ManualWeapons"": {},
                ""Zombies"": { ""ZombieLevelsData"": [[ { ""ZombieName"": ""Zombie1"", ""Count"": 1, ""Frequency"": 1, ""Health"": 1000, ""SpeedModifier"": 1, ""RewardModifier"": 1 } ]] } }]");
            EngineHost.DataPath = data;
            Start("MenuScene");
            Do("click showChallenges", "click startChallenge 1", "wait 0.5");
        }

        [Fact]
        public void Challenge_RunningOutOfTimeFails_TryAgainRestartsIt()
        {
            StartOwnChallenge();
            Assert.Equal("timeLeft: Prepare: 00:01", Text("timeLeft"));
            Assert.Equal((false, true), (Find("automaticWeaponsButton").GetComponent<Button>().interactable, Shown("usablesScroll")));
            Do("wait 2");
            Assert.Matches("^timeLeft: 00:0[23]$", Text("timeLeft"));
            Do("wait 3.5");
            Assert.Equal(("_Title: Challenge Failed.", true, true), (Text("_Title"), Shown("_TryAgain"), Shown("_GoMenu")));
            Do("click _TryAgain", "wait 0.5");
            var state = Assert.IsType<CustomGameState>(PlayerState.GameState);
            Assert.Equal((false, 3f, 1f), (Shown("resultPanel"), state.TimeLimit, Time.timeScale));
            Assert.Equal("timeLeft: Prepare: 00:01", Text("timeLeft"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void HomeButton_SavesAndGoesToTheMenu_OrFailsAChallenge()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 3); });
            Do("wait 0.5", "click homeButton", "wait 0.5");
            Assert.Equal((true, true, 3), (Find("startGame") != null, PlayerPrefs.HasKey("lastActive"), PlayerPrefs.GetInt("day")));   // saved

            Do("click showChallenges", "click startChallenge 1", "wait 0.5", "click homeButton");
            Assert.Equal("_Title: Challenge Failed.", Text("_Title"));
            Assert.Equal(3, PlayerPrefs.GetInt("day"));                      // the challenge leaves the save alone
        }

        [Fact]
        public void Intro_PlaysTheTutorialLevel_ThenDoneStartsDayOne()
        {
            Start("SampleScene", () => PlayerPrefs.SetInt("displayIntro", 1));
            Do("wait 0.5");
            Assert.Equal((21, 20, true, true), (PlayerState.GameState.Day, PlayerState.GameState.Level, Shown("Mortar(Clone)"), Shown("Shotgun(Clone)")));
            Assert.Equal((true, true, false), (Shown("intro1"), Shown("skipButton"), Shown("infoPanel")));
            Assert.DoesNotContain("Day: 21, Level: 20", Log.ToString());     // waits for Next

            Do("click intro1Next", "wait 0.1");
            Assert.Equal((false, true), (Shown("intro1"), Shown("intro2")));
            Assert.Contains("Day: 21, Level: 20", Log.ToString());
            Assert.True(WaitFor(() => Shown("intro3"), 60), "timed out");   // the king is dragged past the trigger
            Assert.InRange(Find("hamsterKing").transform.position.y, -3.2f, -2.35f);
            Assert.True(WaitFor(() => Shown("intro4"), 10), "timed out");   // the exit loses the level

            Do("click intro4DoneButton");
            Assert.Equal((1, 1, 0UL, false), (PlayerState.GameState.Day, PlayerState.GameState.Level, PlayerState.GameState.Money, PlayerState.DisplayIntro));
            Assert.Equal((1, 0, 0), (PlayerState.GameState.Weapons[WeaponType.Manual].weaponLevel,
                PlayerState.GameState.Weapons[WeaponType.Mortar].weaponLevel, PlayerState.GameState.Weapons[WeaponType.Shotgun].weaponLevel));
            Do("wait 0.1");
            Assert.Equal((false, false, true, true), (Shown("Mortar(Clone)"), Shown("introController"), Shown("infoPanel"), Shown("upgradeHint")));
            Do("wait 5.5");
            Assert.Contains("Day: 1, Level: 1", Log.ToString());
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        [Fact]
        public void Hints_UpgradeAfterTheIntro_AutomaticWeaponsOnTheFirstShooter_BonusesOncePerInstall()
        {
            const string waiting = "{\"waiting\":[{\"value\":1.5,\"remainingTime\":900,\"started\":false}],\"active\":[]}";
            Start("SampleScene", () => { PlayerPrefs.SetInt("displayIntro", 1); PlayerPrefs.SetString("damage_bonusContainer", waiting); });
            Do("wait 0.5", "click skipButton");
            Assert.Equal((true, false), (Shown("upgradeHint"), Shown("introController")));
            Do("wait 1.5");
            Assert.True(Shown("bonusesHint"));
            Do("click bonusesHint");
            Assert.False(Shown("bonusesHint"));

            // The next start of the same install: the bonus still waits, its hint does not come back.
            Start("SampleScene", () => { PlayerPrefs.SetInt("displayIntro", 0); PlayerPrefs.SetString("money", "1000"); });
            Do("wait 1.5");
            Assert.Equal((true, false), (Shown("newBonusMark"), Shown("bonusesHint")));
            Assert.False(Shown("automaticWeaposnHint"));
            Do("click upgradeButton 2");
            Assert.True(Shown("automaticWeaposnHint"));
        }
    }
}
