/*
 * Covers the settings screen, the gallery and achievements, panel tabs, the HUD, suits and the ad
 * SDK. Each test starts SampleScene with seeded PlayerPrefs and drives it with Do commands, then
 * reads shown objects, sprites, slider values, PlayerPrefs, PlayerState and the engine log.
 * Lookups that must also see inactive objects pass an index and false to Find, then check
 * activeSelf.
 */
using System.Linq;
using GoogleMobileAds.Api;
using HamsterZombies.Model;
using HamsterZombies.UI;
using HamsterZombies.UI.Panels;
using HamsterZombies.Zombies.Effects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Example.Commands;

namespace Tests.Scenes
{
    public class UiAndModesTests : GameTest
    {
        /// <summary>
        /// Returns the Image sprite of the nth object with that name.
        /// </summary>
        static Sprite SpriteOf(string name, int n = 1) => Find(name, n, false).GetComponent<Image>().sprite;
        static float Value(string slider) => Find(slider).GetComponent<Slider>().value;
        /// <summary>
        /// Searches the whole log written so far, so it also matches lines from earlier steps.
        /// </summary>
        bool Has(string text) => Log.ToString().Contains(text);

        [Fact]
        public void Settings_MusicVibrationsAimEffectsLinksAndClose()
        {
            Start("SampleScene");
            Do("wait 1", "click settingsButton");
            Assert.True(Shown("vibrationOn"));                    // a fresh install has vibrations on
            Do("click vibrationButton");
            // Turning vibrations off swaps the on and off icons and stores 0; the default of 1
            // passed to GetInt would show if nothing had been stored.
            Assert.Equal((false, true, 0), (Shown("vibrationOn"), Shown("vibrationOff"), PlayerPrefs.GetInt("set vibrations", 1)));

            Do("slide musicSlider 0.4");
            Assert.Equal((0.4f, 0.4f), (AudioListener.volume, PlayerPrefs.GetFloat("set_music")));
            // Muting zeroes the volume, the stored value and the slider and switches to the mute
            // sprite; a later slide above zero unmutes.
            Do("click muteMusic");
            Assert.Equal((0f, 0f, 0f), (AudioListener.volume, PlayerPrefs.GetFloat("set_music", 1), Value("musicSlider")));
            Assert.EndsWith("/mute", SpriteOf("muteMusic").name);
            Do("slide musicSlider 0.7");
            Assert.Equal(0.7f, AudioListener.volume);
            Assert.EndsWith("/unmute", SpriteOf("muteMusic").name);

            Do("slide hitEffectsSlider 10", "slide floatingTextSlider 5");
            Assert.False(PlayerPrefs.HasKey("set_bloodcount"));   // held until saved
            Do("click saveEffectsChanges", "wait 0.1");
            Assert.Equal((10, 5), (PlayerPrefs.GetInt("set_bloodcount"), PlayerPrefs.GetInt("set_floatingcount")));
            Assert.Equal((10, 5), (BloodEffectsController.Instance.BloodsCount, FloatingTextsController.Instance.FloatingsCount));
            // The blood field holds as many children as the saved blood count.
            Assert.Equal(10, Find("bloodField").transform.childCount);

            Do("slide horizontalSlider 0.5", "slide verticalSlider -0.25");
            Assert.Equal((0.5f, -0.25f), (PlayerPrefs.GetFloat("set_horizontal"), PlayerPrefs.GetFloat("set_vertical")));
            Do("click openFacebook", "click openInstagram", "click openYoutube", "click closeButton");
            Assert.False(Find("settings", 1, false).activeSelf);
            // With settings closed, a tap at (0, 2) puts the target at (0 + 0.5, 2 - 0.25) = (0.5,
            // 1.75), using the offsets set above.
            Do("tap 0 2", "wait 0.1");
            var target = Find("shootTarget").transform.position;
            Assert.Equal(0.5f, target.x, 3);                        // the tap moved by the aim offsets
            Assert.Equal(1.75f, target.y, 3);
            // Each link button must have logged an OpenURL line for its site.
            Assert.All(new[] { "facebook", "instagram", "youtube" }, site => Assert.True(Has("OpenURL: https://www." + site + ".com/")));
            Assert.False(Has("Exception"));
        }

        [Fact]
        public void Settings_ShowSavedValuesOnOpen()
        {
            Start("SampleScene", () =>
            {
                // Vibrations off, music 0, a vertical offset of 0.3 and 4 blood effects are
                // stored, and each must appear when the screen opens.
                PlayerPrefs.SetInt("set vibrations", 0); PlayerPrefs.SetFloat("set_music", 0f);
                PlayerPrefs.SetFloat("set_vertical", 0.3f); PlayerPrefs.SetInt("set_bloodcount", 4);
            });
            Do("wait 1", "click settingsButton");
            Assert.Equal((false, true), (Shown("vibrationOn"), Shown("vibrationOff")));
            Assert.Equal((0f, "Sprites/UI/Settings/mute"), (AudioListener.volume, SpriteOf("muteMusic").name));
            Assert.Equal((0.3f, 4f), (Value("verticalSlider"), Value("hitEffectsSlider")));
            Do("click vibrationButton");                            // a stored 0 turns back on
            Assert.Equal((true, 1), (Shown("vibrationOn"), PlayerPrefs.GetInt("set vibrations")));
        }

        [Theory]
        [InlineData(RuntimePlatform.IPhonePlayer, true)]
        [InlineData(RuntimePlatform.Android, false)]
        public void Settings_RestorePurchasesOnlyOnIPhone(RuntimePlatform platform, bool offered)
        {
            // The platform is fixed before the scene starts.
            EngineHost.Platform = platform;
            Start("SampleScene");
            Do("wait 1", "click settingsButton");
            // On Android the button and its label are both absent, and clicking the missing button
            // writes neither restore line to the log.
            Assert.Equal((offered, offered), (Find("restorePaymentsButton") != null, Find("paymentsLabel") != null));
            Do("click restorePaymentsButton");
            Assert.Equal((offered, offered), (Has("Store: restore found nothing"), Has("Restoration success : True")));
        }

        [Fact]
        public void Gallery_ListsByDay_OpensDiscoveredEntries_AndMarksANewlyBeatenCat()
        {
            // Zombie2 was beaten before, Zombie1 not yet.
            Start("SampleScene", () => { PlayerPrefs.SetInt("Zombie2", 10); PlayerPrefs.SetInt("StandardShooter_weaponLevel", 3); });
            Do("wait 0.5", "click achievmentsButton", "wait 0.3");
            // Gathers every ZombiePanel in scene order: 44 in all, the first four listed by day,
            // with only Zombie3 inactive.
            var panels = All().Select(g => g.GetComponent<ZombiePanel>()).Where(p => p).ToList();
            Assert.Equal(4 + 40, panels.Count);
            Assert.Equal(new[] { "Zombie1", "Zombie2", "Boss5", "Zombie3" }, panels.Take(4).Select(p => p.AssignedZombie.ZombieName));
            Assert.Equal(new[] { true, true, true, false }, panels.Take(4).Select(p => p.gameObject.activeSelf));

            Do("click showZombieInfo 1");                           // not discovered: nothing opens
            Assert.False(Shown("zombieInfoPanel"));
            // Opening a discovered entry hides the list and lights that entry's glow; closing
            // reverses both.
            Do("click showZombieInfo 2");
            Assert.Equal("zombieName: Zombie2", Do("text zombieName").Trim());
            Assert.Equal((false, true), (Shown("achievmentsList"), Find("glow", 2, false).activeSelf));
            Do("click closeButton");
            Assert.Equal((true, false), (Shown("achievmentsList"), Find("glow", 2, false).activeSelf));

            Do("click achievmentsButton", "wait 8");                // the shooter kills the first Zombie1
            Assert.Equal((true, true), (PlayerState.DefeatedCats["Zombie1"], Shown("newAchievmentMark")));
        }

        [Fact]
        public void Achievements_PlayIncrementsTheJournal_AReachedGoalPaysJewelsAndMarksTheTab()
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("Journal.The day has come", 9);   // one kill short of 10
                PlayerPrefs.SetInt("Zombie1", 10);
                PlayerPrefs.SetInt("jewels", 2);
                PlayerPrefs.SetInt("StandardShooter_weaponLevel", 3);
            });
            // After 6 s no kill has reached the goal, so jewels stay at 2 and no tab mark shows.
            Do("wait 6");
            Assert.Equal((2, false), (PlayerState.Jewels, Shown("newAchievmentMark")));
            Do("wait 2");
            // The other journal counter is checked only within 1 to 3 kills.
            Assert.InRange(PlayerPrefs.GetInt("Journal.Cats? No problem!"), 1, 3);
            // The tenth kill reaches the goal, which pays 5 jewels (2 + 5 = 7) and marks the tab.
            Assert.Equal((10, 2 + 5, true), (PlayerPrefs.GetInt("Journal.The day has come"), PlayerState.Jewels, Shown("newAchievmentMark")));
            // Opening achievements clears the mark.
            Do("click achievmentsButton");
            Assert.False(Shown("newAchievmentMark"));
            Do("wait 6");                                           // the goal pays once
            Assert.Equal(7, PlayerState.Jewels);
        }

        [Fact]
        public void Panels_TabsSwitchAndToggle()
        {
            Start("SampleScene");
            // The usables and automatic tabs swap which scroll list is shown.
            Do("wait 0.5", "click usablesWeapnsButton");
            Assert.Equal((false, true), (Shown("weaponsScroll"), Shown("usablesScroll")));
            Do("click automaticWeaponsButton");
            Assert.Equal((true, false), (Shown("weaponsScroll"), Shown("usablesScroll")));
            // Opening another panel closes the previous one; a second click on time travel closes
            // its panel and leaves the weapons tab clickable.
            Do("click premiumButton");
            Assert.True(Shown("premiumPanel"));
            Do("click achievmentsButton");
            Assert.Equal((false, true), (Shown("premiumPanel"), Shown("achievmentsPanel")));
            Do("click timeTravelButton");
            Assert.Equal((false, true), (Shown("achievmentsPanel"), Shown("timeTravelPanel")));
            Do("click timeTravelButton");
            Assert.False(Shown("timeTravelPanel"));
            Assert.True(Find("automaticWeaponsButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void Hud_ShowsDayLevelMoneyJewelsIncomeProgressAndBossMarkers()
        {
            Start("SampleScene", () => { PlayerPrefs.SetInt("day", 3); PlayerPrefs.SetString("money", "1000"); PlayerPrefs.SetInt("jewels", 7); });
            var hud = Do("wait 0.5", "text dayLabel", "text levelLabel", "text moneyLabel", "text jewelLabel");
            // Carriage returns are stripped so that the expected text matches whatever the line
            // endings.
            Assert.Equal("dayLabel: 3\nlevelLabel: 1/3\nmoneyLabel: 1000\njewelLabel: 7\n", hud.Replace("\r", ""));
            Assert.Equal((false, false), (Shown("incomeLabel"), Shown("timeLeft")));   // only the manual gun is owned

            // Boss5 is 2 days away, Boss10 7 days away; slot 0 is today.
            var timer = Find("bossTimer").transform;
            // Each marker sits under the boss timer at the sibling index equal to the days left:
            // day 3 puts Boss5 at 5 - 3 = 2 and Boss10 at 10 - 3 = 7.
            var markers = new[] { Find("bossMarker", 1, false).transform, Find("bossMarker", 2, false).transform };
            Assert.Equal((timer, 2, "Boss5Marker"), (markers[0].parent, markers[0].GetSiblingIndex(), SpriteOf("bossMarker", 1).name));
            Assert.Equal((timer, 7, "Boss10Marker"), (markers[1].parent, markers[1].GetSiblingIndex(), SpriteOf("bossMarker", 2).name));
            // Nine timer children are active, and slot 0 shows the today sprite.
            Assert.Equal(9, Enumerable.Range(0, timer.childCount).Count(i => timer.GetChild(i).gameObject.activeSelf));
            Assert.Equal("dayToday", timer.GetChild(0).GetComponent<Image>().sprite.name);

            Do("click upgradeButton 2", "wait 0.3");               // buy the shooter
            // Income shows as a plus sign, whole digits, at most one decimal and a smaller /s
            // suffix.
            Assert.Matches(@"^incomeLabel: \+\d+(\.\d)?<size=70%>/s$", Do("text incomeLabel").Trim());
        }

        [Fact]
        public void Hud_DayOne_NoSecondBossMarker_ProgressBarFills_ManualWeaponMarkOnDayTwo()
        {
            Start("SampleScene", () => PlayerPrefs.SetInt("StandardShooter_weaponLevel", 3));
            Do("wait 6");
            var marker = Find("bossMarker", 1, false).transform;        // Boss5 in 4 days; Boss10 is past the nine slots
            Assert.Equal(("bossTimer", 4), (marker.parent.name, marker.GetSiblingIndex()));
            Assert.False(Find("bossMarker", 2, false).activeInHierarchy);
            Assert.Equal((1, false), (PlayerState.GameState.Day, Shown("newManualMark")));
            // The progress bar starts empty on day 1.
            Assert.Equal(0f, Find("_FillBar").GetComponent<Image>().fillAmount);
            Do("wait 2");                                           // the shooter kills 1 or 2 of day 1's 3 zombies
            // One or two of three kills give about 0.33 or 0.67, both inside the checked range.
            Assert.InRange(Find("_FillBar").GetComponent<Image>().fillAmount, 0.3f, 0.7f);
            Do("wait 2");                                           // day 1's only level is won: day 2 unlocks the mine
            Assert.Equal((2, true), (PlayerState.GameState.Day, Shown("newManualMark")));
        }

        [Theory]
        [InlineData(1, "suitSoldier")]
        [InlineData(4, "suitViking")]
        public void Suits_EveryHamsterWearsTheSavedSuit(int suit, string sprite)
        {
            Start("SampleScene", () =>
            {
                PlayerPrefs.SetInt("suit", suit);
                PlayerPrefs.SetInt("day", 3);
                PlayerPrefs.SetInt("StandardShooter_weaponLevel", 1);
                PlayerPrefs.SetString("money", "100000");
            });
            Do("wait 0.5");
            // The null-conditional stops a hamster without a sprite from throwing; its null name
            // then fails the comparison.
            string[] Worn() => GameObject.FindGameObjectsWithTag("hamster").Select(h => h.GetComponent<SpriteRenderer>().sprite?.name).ToArray();
            Assert.Equal(Enumerable.Repeat(sprite, 3), Worn());     // king, manual gun, shooter
            // The 100000 seeded money covers the shotgun, whose new hamster must wear the same
            // suit.
            Do("click upgradeButton 3", "wait 0.1");               // the shotgun joins the field
            Assert.Equal(Enumerable.Repeat(sprite, 4), Worn());
        }

        [Fact]
        public void AdSdk_InitialisesRequestsAndRequestsAgainAfterAClose()
        {
            Start("SampleScene");
            Do("wait 0.5");
            Assert.True(Has("MobileAds.Initialize"));
            // Exactly one load request is expected at start.
            Assert.Single(Log.ToString().Split('\n'), l => l.StartsWith("RewardBasedVideoAd.LoadAd"));
            // The log length is noted so that only lines written after the simulated close are
            // examined.
            int before = Log.ToString().Length;
            RewardBasedVideoAd.Instance.RaiseAdClosed();
            var after = Log.ToString().Substring(before);
            Assert.Contains("HandleAdClosed event received", after);
            Assert.Contains("RewardBasedVideoAd.LoadAd", after);

            Do("click homeButton", "wait 1", "click startGame", "wait 2");   // the left scene's controller lets go
            before = Log.ToString().Length;
            RewardBasedVideoAd.Instance.RaiseAdClosed();
            after = Log.ToString().Substring(before);
            // After returning to the scene, one close yields exactly one handler line and one
            // reload, so only the live scene's controller still reacts.
            Assert.Single(after.Split('\n'), l => l.StartsWith("RewardBasedVideoAd.LoadAd"));
            Assert.Single(after.Split('\n'), l => l.StartsWith("HandleAdClosed"));
        }
    }
}
