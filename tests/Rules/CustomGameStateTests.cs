using System;
using System.Reflection;
using HamsterZombies.Common;
using HamsterZombies.Model;
using HamsterZombies.Model.Modes;
using UnityEngine;
using Xunit;

namespace Tests.Rules
{
    public class CustomGameStateTests
    {
        public CustomGameStateTests()
        {
            EngineHost.Reset();
        }

        // Sets a serialized private field as a loaded challenge file would (declared on the type or a base).
        private static T With<T>(T target, string field, object value)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return target;
                }
            }
            throw new ArgumentException(field);
        }

        [Fact]
        public void MapsTheModeIntoAStateThatNeverTouchesTheSave()
        {
            var automatic = With(new WeaponModes<WeaponType>(), "levels", new[] { 0, 2, 5 });
            With(automatic, "ascends", new[] { 0, 0, 1 });
            var manual = With(new ManualWeaponModes(), "levels", new[] { 0, 3 });
            With(manual, "counts", new[] { 0, 2 });
            var mode = new GameModeModel
            {
                Customs = new CustomModes { Money = 500, TimeLimited = true, Time = 120, PrepTime = 10 },
                AutomaticWeapons = automatic,
                ManualWeapons = manual,
            };

            var state = new CustomGameState(mode);

            Assert.False(state.DefaultGame);
            Assert.Equal(500UL, state.Money);
            Assert.True(state.TimeLimited);
            Assert.Equal(120f, state.TimeLimit);
            Assert.Equal(10f, state.PrepTime);
            Assert.Equal(2, state.Weapons[WeaponType.Manual].weaponLevel);
            Assert.Equal(5, state.Weapons[WeaponType.StandardShooter].weaponLevel);
            Assert.Equal(1, state.Weapons[WeaponType.StandardShooter].ascendLevel);
            Assert.Equal(WeaponType.Laser, state.Weapons[WeaponType.Laser].weaponType);
            Assert.Equal(0, state.Weapons[WeaponType.Laser].weaponLevel);           // past the array: 0
            Assert.Equal(3, state.ManualWeapons[ManualWeaponType.Mine].weaponLevel);
            Assert.Equal(2, state.ManualWeapons[ManualWeaponType.Mine].count);
            Assert.Equal(0, state.ManualWeapons[ManualWeaponType.Mine].ascendLevel); // no ascends array: 0
            Assert.Equal(0, state.ManualWeapons[ManualWeaponType.Nuke].count);

            PlayerPrefs.SetInt(Consts.DayKey, 9);
            state.Day = 4;
            state.Load();
            state.Save();
            Assert.Equal(4, state.Day);
            Assert.Equal(500UL, state.Money);
            Assert.Equal(9, PlayerPrefs.GetInt(Consts.DayKey, 0));
            Assert.Equal("none", PlayerPrefs.GetString(Consts.MoneyKey, "none"));

            // Without an automatic section the weapons keep the base state's (empty) entries.
            var manualOnly = new CustomGameState(new GameModeModel { Customs = new CustomModes(), ManualWeapons = manual });
            Assert.Null(manualOnly.Weapons[WeaponType.Manual]);
            Assert.Equal(2, manualOnly.ManualWeapons[ManualWeaponType.Mine].count);
        }

        [Fact]
        public void ModeArrays_FillLocksInEnumOrder_NullGivesDefaults_TooLongThrows()
        {
            var automatic = With(new WeaponModes<WeaponType>(), "upgradeLocks", new[] { false, true, false, true });
            Assert.Equal(new[] { false, true, false, true, false, false, false, false }, automatic.UpgradeLock.Array);

            var manual = With(new ManualWeaponModes(), "buyLock", new[] { false, false, true });
            Assert.True(manual.BuyLocks[ManualWeaponType.Bomb]);
            Assert.False(manual.BuyLocks[ManualWeaponType.Mine]);
            Assert.All(manual.UpgradeLock.Array, locked => Assert.False(locked));   // no array: nothing locked
            Assert.Equal(9, manual.WeaponCounts.Count);

            var tooLong = With(new WeaponModes<WeaponType>(), "levels", new int[9]);
            Assert.Throws<IndexOutOfRangeException>(() => tooLong.WeaponLevels);
        }
    }
}
