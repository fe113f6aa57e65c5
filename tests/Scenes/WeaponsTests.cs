using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using HamsterZombies;
using HamsterZombies.Model;
using HamsterZombies.Zombies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Scenes
{
    // Shared by the weapon tests: a hand-written save, taps on grid cells, slot widgets by name.
    static class W
    {
        public static void Save(int day, int level, string money, params (string key, int value)[] ints)
        {
            PlayerPrefs.SetInt("day", day);
            PlayerPrefs.SetInt("level", level);
            PlayerPrefs.SetString("money", money);
            foreach (var (key, value) in ints) PlayerPrefs.SetInt(key, value);
        }

        public static string Tap(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
        public static string Tap(int x, int y) => Tap(SampleScene.Cell(x, y));
        public static string Text(string name, int n = 1) => Commands.Run($"text {name} {n}");
        public static string Slot(int n) => $"{Text("level", n)}|{Text("upgradeCost", n)}|{Text("damage", n)}";
        // The N-th object of that name, shown or hidden (slots in hierarchy order: automatic 1-7, then manual).
        public static GameObject Get(string name, int n = 1) => Commands.Find(name, n, false);
        public static bool Shown(string name, int n = 1) => Get(name, n) is GameObject g && g && g.activeInHierarchy;
        public static bool Usable(string name, int n) => Get(name, n).GetComponent<Button>().interactable;
        public static ulong Money => PlayerState.GameState.Money;
        public static WeaponData Auto(WeaponType t) => PlayerState.GameState.Weapons[t];
        public static ManualWeaponData Manual(ManualWeaponType t) => PlayerState.GameState.ManualWeapons[t];
        public static ulong Cost(string name, int n) => ulong.Parse(Text(name, n).Split(' ')[1]);
        public static Zombie[] Zombies() => UnityEngine.Object.FindObjectsOfType<Zombie>().Where(z => z.gameObject.activeInHierarchy && z.Alive).ToArray();
        public static T Child<T>(GameObject go, string name) where T : Component =>
            go.GetComponentsInChildren<T>(true).First(c => c.gameObject.name == name);
        public static bool Near(Vector3 a, Vector3 b) => Vector2.Distance(a, b) < 0.01f;
        public static bool Free(int x, int y) => MapGrid.Instance.CheckCellAvailability(x, y);
    }

    public class WeaponsTests : GameTest
    {
        // The Shooter slot's texts, one upgrade, the weapon on the field in the saved suit, the hint; day locks.
        [Fact]
        public void AutomaticUpgrade_PaysRaisesLevelPutsShooterOnFieldAndShowsSlotTexts()
        {
            Start("SampleScene", () => W.Save(5, 1, "1000", ("suit", (int)SuitType.Archer), ("Laser_weaponLevel", 1)));
            Do("wait 1");
            Assert.Equal("weaponName: Shooter", W.Text("weaponName", 2));
            Assert.Equal("level: 0|upgradeCost: 79|damage: 4", W.Slot(2));
            Assert.False(W.Shown("requiredPanel", 4)); // Mortar, day 5
            Assert.True(W.Shown("requiredPanel", 5)); // Cannon, day 8
            Assert.Equal("requiredDay: Day 8", W.Text("requiredDay", 5));
            Assert.False(W.Shown("requiredPanel", 6)); // Laser, day 12, but owned
            var shooter = W.Get("StandardShooter(Clone)");
            Assert.False(shooter.activeSelf);

            Assert.Equal("", Do("click upgradeButton 2"));

            Assert.Equal((921UL, 1), (W.Money, W.Auto(WeaponType.StandardShooter).weaponLevel));
            Assert.Equal("level: 1|upgradeCost: 89|damage: 8", W.Slot(2));
            Assert.True(shooter.activeInHierarchy);
            Assert.Equal("suitArcher", W.Child<SpriteRenderer>(shooter, "hamster").sprite.name);
            Assert.True(W.Shown("automaticWeaposnHint"));
            Assert.DoesNotContain("Exception", Log.ToString());
        }

        // With too little money the button is off, and a press that gets through anyway changes nothing.
        [Fact]
        public void AutomaticUpgrade_TooLittleMoney_ChangesNothing()
        {
            Start("SampleScene", () => W.Save(5, 1, "78"));
            Assert.Equal("upgradeButton #2 is not interactable", Do("wait 1", "click upgradeButton 2").Trim());
            W.Get("upgradeButton", 2).GetComponent<Button>().onClick.Invoke(); // a press on a stale button
            Do("wait 0.2");
            Assert.Equal((78UL, 0), (W.Money, W.Auto(WeaponType.StandardShooter).weaponLevel));
            Assert.False(W.Get("StandardShooter(Clone)").activeSelf);
            Assert.False(W.Shown("automaticWeaposnHint"));
        }

        // The hint comes only with the first StandardShooter level, not for others, not after an ascend or a time travel.
        [Theory]
        [InlineData(2, 0, 1f, true)]
        [InlineData(3, 0, 1f, false)]
        [InlineData(2, 1, 1f, false)]
        [InlineData(2, 0, 1.5f, false)]
        public void AutomaticWeaponsHint_OnlyForTheFirstShooter(int slot, int ascend, float resetBonus, bool hint)
        {
            Start("SampleScene", () =>
            {
                W.Save(5, 1, "100000", ("StandardShooter_ascendLevel", ascend));
                PlayerPrefs.SetFloat("resetDmgBonus", resetBonus);
            });
            Do("wait 1", "click upgradeButton " + slot);
            Assert.Equal(1, W.Auto((WeaponType)slot).weaponLevel);
            Assert.Equal(hint, W.Shown("automaticWeaposnHint"));
        }

        // From level 30 ascend replaces upgrade; it costs its price, adds an ascend and sets the level to 0.
        [Fact]
        public void Ascend_FromLevel30_ReplacesUpgradeAndResetsTheLevel()
        {
            Start("SampleScene", () => W.Save(5, 1, "100000", ("StandardShooter_weaponLevel", 30)));
            Do("wait 1");
            Assert.True(!W.Shown("upgradeButton", 2) && W.Shown("ascendButton", 2));
            var cost = W.Auto(WeaponType.StandardShooter).AscendCost;
            Assert.Equal("ascendCost: " + (cost / 1000f).ToString("0.#", CultureInfo.InvariantCulture) + "k", W.Text("ascendCost", 2));

            Assert.Equal("", Do("click ascendButton 1", "wait 1.2"));

            var shooter = W.Auto(WeaponType.StandardShooter);
            Assert.Equal((1, 0, 100000UL - cost), (shooter.ascendLevel, shooter.weaponLevel, W.Money));
            Assert.True(W.Shown("upgradeButton", 2) && !W.Shown("ascendButton", 2));
            Assert.Equal("level: 0|upgradeCost: 388|damage: 204", W.Slot(2));
            Assert.Equal("badge1", W.Get("ascendLevel", 2).GetComponent<Image>().sprite.name);
        }

        // Each upgrade costs the shown price; one more in stock each time the per-day maximum rises.
        [Fact]
        public void ManualUpgrade_GrantsOneMoreWhenThePerDayMaximumRises()
        {
            Start("SampleScene", () => W.Save(2, 2, "1000"));
            Do("wait 1", "click usablesWeapnsButton");
            Assert.Equal("useCount: Use\n0|maxPerLevel: 0 per day", W.Text("useCount") + "|" + W.Text("maxPerLevel"));
            Assert.False(W.Usable("useButton", 1));
            var money = W.Money;
            foreach (var (level, count) in new[] { (1, 1), (2, 1), (3, 2) })
            {
                var cost = W.Cost("upgradeCost", 8); // the Mine slot, after the 7 automatic ones
                Assert.Equal("", Do("click upgradeButton 1"));
                var mine = W.Manual(ManualWeaponType.Mine);
                Assert.Equal((money -= cost, level, count), (W.Money, mine.weaponLevel, mine.count));
            }
            Assert.Equal("useCount: Use\n2|maxPerLevel: 2 per day", W.Text("useCount") + "|" + W.Text("maxPerLevel"));
            Assert.True(W.Usable("useButton", 1));
        }

        // Level 1 of a day restocks to the maximum, a later level does not; use needs both stock and a level.
        [Theory]
        [InlineData(1, 2, true)]
        [InlineData(2, 0, false)]
        public void ManualStock_RestockedOnLevelOne_UseNeedsStockAndLevel(int level, int mines, bool mineUsable)
        {
            Start("SampleScene", () => W.Save(3, level, "0", ("Mine_manualWeaponLevel", 3), ("Mine_manualCount", 0), ("Bomb_manualCount", 1)));
            Do("wait 1", "click usablesWeapnsButton");
            Assert.Equal(mines, W.Manual(ManualWeaponType.Mine).count);
            Assert.Equal(mineUsable, W.Usable("useButton", 1));
            Assert.Equal(level == 1 ? 0 : 1, W.Manual(ManualWeaponType.Bomb).count);
            Assert.False(W.Usable("useButton", 2)); // the Bomb has no level
        }

        // Use slows the game and shows the grid; taps move the preview; confirm spends one and uses it.
        [Fact]
        public void Placement_TapsMoveThePreview_ConfirmSpendsOneTakesTheCellAndUsesIt()
        {
            Start("SampleScene", () => W.Save(2, 1, "0", ("Mine_manualWeaponLevel", 3)));
            Do("wait 1", "click usablesWeapnsButton", "click useButton 1");
            Assert.Equal(0.1f, Time.timeScale, 4);
            Assert.True(MapGrid.Instance.IsGridActive && W.Shown("Confirm"));
            var mine = W.Get("Mine(Clone)");
            Do(W.Tap(1, 2));
            Assert.True(W.Near(SampleScene.Cell(1, 2), mine.transform.position));
            Do(W.Tap(3, 1));
            Assert.True(W.Near(SampleScene.Cell(3, 1), mine.transform.position));

            Assert.Equal("", Do("click Confirm"));

            Assert.Equal((1, 1f), (W.Manual(ManualWeaponType.Mine).count, Time.timeScale));
            Assert.False(MapGrid.Instance.IsGridActive || W.Shown("Confirm"));
            Assert.False(W.Free(3, 1));
            Assert.True(W.Free(1, 2));
            Assert.True(W.Child<ParticleSystem>(mine, "placementParticles").isPlaying);
        }

        // A wide weapon is pushed inside the grid, refused over a taken cell; cancel and a tap off the grid cost nothing.
        [Fact]
        public void Placement_PushedInside_RefusedOverTakenCells_CancelIsFree()
        {
            Start("SampleScene", () => W.Save(4, 2, "0", ("Mine_manualWeaponLevel", 1), ("Mine_manualCount", 1),
                ("BarbedWire_manualWeaponLevel", 1), ("BarbedWire_manualCount", 1)));
            Do("wait 1", "click usablesWeapnsButton", "click useButton 1", W.Tap(4, 1), "click Confirm", "click useButton 3");
            var wire = W.Get("BarbedWire(Clone)");
            var inside = (SampleScene.Cell(3, 0) + SampleScene.Cell(4, 0)) / 2;

            Do(W.Tap(2, 0), W.Tap(4, 0));                           // one cell right, over its own cell (3, 0)
            Assert.True(W.Near(inside, wire.transform.position));
            var colors = W.Get("gridMesh").GetComponent<MeshFilter>().mesh.colors32;
            Assert.Equal(3 * 4, colors.Count(c => c.Equals(new Color32(255, 190, 160, 180)))); // the mine's cell and the wire's two
            Do(W.Tap(3, 1)); // (4, 1) holds the mine
            Assert.True(W.Near(inside, wire.transform.position));

            Assert.Equal("", Do("click Cancel"));
            Assert.False(wire);
            Assert.Equal((1, 1f), (W.Manual(ManualWeaponType.BarbedWire).count, Time.timeScale));
            Assert.False(MapGrid.Instance.IsGridActive);
            Assert.True(W.Free(3, 0) && W.Free(4, 0) && !W.Free(4, 1));

            Do("click useButton 3", "tap 0 5.5", "wait 0.1"); // off the grid: the placement is cancelled
            Assert.False(Player.Instance.ManualWeaponManager.GridPlacemantMode || W.Get("BarbedWire(Clone)"));
            Assert.Equal((1, 1f), (W.Manual(ManualWeaponType.BarbedWire).count, Time.timeScale));
        }

        // Upgrades, a shot and a blast vibrate with the setting on; none once the settings button turns it off.
        [Theory]
        [InlineData(true, 4)]
        [InlineData(false, 0)]
        public void Vibrations_FollowTheSetting(bool on, int haptics)
        {
            Start("SampleScene", () => W.Save(3, 1, "1000", ("Bomb_manualWeaponLevel", 1)));
            Do("wait 1");
            if (!on)
            {
                Do("click settingsButton", "click vibrationButton");
                Assert.Equal(0, PlayerPrefs.GetInt("set vibrations"));
                Assert.True(W.Shown("vibrationOff"));
            }
            var before = Log.ToString().Length;
            Do("click upgradeButton 2", "tap 0 3", "click usablesWeapnsButton", "click upgradeButton 1",
                "click useButton 2", W.Tap(2, 2), "click Confirm");
            Assert.Equal((1, 1, 0), (W.Auto(WeaponType.StandardShooter).weaponLevel, W.Manual(ManualWeaponType.Mine).weaponLevel,
                W.Manual(ManualWeaponType.Bomb).count));
            Assert.Equal(haptics, Regex.Matches(Log.ToString().Substring(before), "Haptic ").Count);
        }
    }
}
