using System;
using System.Reflection;
using HamsterZombies.Common;
using HamsterZombies.Model;
using HamsterZombies.Model.Modes;
using UnityEngine;
using Xunit;

namespace Tests.Rules;

public class CustomGameStateTests
{
    public CustomGameStateTests() => EngineHost.Reset();

    // Sets a serialized private field (of the type or a base) as a loaded challenge file would.
    private static T With<T>(T target, string field, object value)
    {
        // Walks up the base types until the field is found; a misspelled name runs past object and
        // throws NullReferenceException.
        var type = target.GetType();
        while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null)
            type = type.BaseType;
        type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    [Fact]
    public void MapsTheModeIntoAStateThatNeverTouchesTheSave()
    {
        // Levels and ascends are read by enum position; the asserts expect Manual at 2 and
        // StandardShooter at 5 with ascend 1, and Laser, past the arrays' end, at 0.
        var automatic = With(With(new WeaponModes<WeaponType>(), "levels", new[] { 0, 2, 5 }), "ascends", new[] { 0, 0, 1 });
        // Mine takes level 3 and count 2 from index 1; Nuke, past the end, gets count 0.
        var manual = With(With(new ManualWeaponModes(), "levels", new[] { 0, 3 }), "counts", new[] { 0, 2 });
        var mode = new GameModeModel { Customs = new CustomModes { Money = 500, TimeLimited = true, Time = 120, PrepTime = 10 },
            AutomaticWeapons = automatic, ManualWeapons = manual };

        var state = new CustomGameState(mode);

        Assert.Equal((false, 500UL, true, 120f, 10f), (state.DefaultGame, state.Money, state.TimeLimited, state.TimeLimit, state.PrepTime));
        Assert.Equal(2, state.Weapons[WeaponType.Manual].weaponLevel);
        var shooter = state.Weapons[WeaponType.StandardShooter];
        Assert.Equal((WeaponType.StandardShooter, 5, 1), (shooter.weaponType, shooter.weaponLevel, shooter.ascendLevel));
        Assert.Equal((WeaponType.Laser, 0), (state.Weapons[WeaponType.Laser].weaponType, state.Weapons[WeaponType.Laser].weaponLevel));
        var mine = state.ManualWeapons[ManualWeaponType.Mine];
        Assert.Equal((3, 0, 2), (mine.weaponLevel, mine.ascendLevel, mine.count));   // no ascends array: 0
        Assert.Equal(0, state.ManualWeapons[ManualWeaponType.Nuke].count);

        // Load and Save leave PlayerPrefs alone: Day stays 4 despite the stored 9, the stored 9
        // stays, and no money key is written.
        PlayerPrefs.SetInt(Consts.DayKey, 9);
        state.Day = 4;
        state.Load();
        state.Save();
        Assert.Equal((4, 500UL), (state.Day, state.Money));
        Assert.Equal(9, PlayerPrefs.GetInt(Consts.DayKey, 0));
        Assert.Equal("none", PlayerPrefs.GetString(Consts.MoneyKey, "none"));

        // Without an automatic section the weapons keep the base state's (empty) entries.
        var manualOnly = new CustomGameState(new GameModeModel { Customs = new CustomModes(), ManualWeapons = manual });
        Assert.Null(manualOnly.Weapons[WeaponType.Manual]);
        Assert.Equal(2, manualOnly.ManualWeapons[ManualWeaponType.Mine].count);
    }

    [Fact]
    public void ModeArrays_FillInEnumOrder_NullGivesDefaults_TooLongThrows()
    {
        var automatic = With(new WeaponModes<WeaponType>(), "upgradeLocks", new[] { false, true, false, true });
        // Four values given; the remaining slots up to eight are false.
        Assert.Equal(new[] { false, true, false, true, false, false, false, false }, automatic.UpgradeLock.Array);

        var manual = With(new ManualWeaponModes(), "buyLock", new[] { false, false, true });
        // Index 1 is Mine and index 2 is Bomb.
        Assert.Equal((false, true), (manual.BuyLocks[ManualWeaponType.Mine], manual.BuyLocks[ManualWeaponType.Bomb]));
        Assert.Equal(new bool[9], manual.UpgradeLock.Array);   // no array: nothing locked

        var tooLong = With(new WeaponModes<WeaponType>(), "levels", new int[9]);
        // Nine levels for eight slots; the error surfaces when the property is read, not when the
        // field is set.
        Assert.Throws<IndexOutOfRangeException>(() => tooLong.WeaponLevels);
    }
}
