using HamsterZombies.Common;
using HamsterZombies.Model;
using UnityEngine;
using Xunit;

namespace Tests.Rules;

public class GameStateTests
{
    public GameStateTests() => EngineHost.Reset();

    [Fact]
    public void Load_FallsBackToTheFreshGame()
    {
        var state = new GameState();
        state.Load();
        Assert.Equal((1, 1, 0UL, 0UL), (state.Day, state.Level, state.Money, state.LevelReward));
        Assert.Equal(1, state.Weapons[WeaponType.Manual].weaponLevel);       // the manual gun starts at level 1
        Assert.Equal(0, state.Weapons[WeaponType.StandardShooter].weaponLevel);
        Assert.Equal(WeaponType.Laser, state.Weapons[WeaponType.Laser].weaponType);
        Assert.Equal((ManualWeaponType.Nuke, 0, 0), (state.ManualWeapons[ManualWeaponType.Nuke].weaponType,
            state.ManualWeapons[ManualWeaponType.Nuke].weaponLevel, state.ManualWeapons[ManualWeaponType.Nuke].count));

        // Unparsable amounts read as 0.
        PlayerPrefs.SetString(Consts.MoneyKey, "12abc");
        // A negative number is not a valid unsigned amount and also reads as 0.
        PlayerPrefs.SetString(Consts.LevelRewardKey, "-5");
        state.Load();
        Assert.Equal((0UL, 0UL), (state.Money, state.LevelReward));

        // A state saved before any load has no weapons: they are written as level 0, the manual gun too.
        new GameState().Save();
        // Load reads back the level 0 written above, replacing the manual gun's starting level 1.
        state.Load();
        Assert.Equal(0, state.Weapons[WeaponType.Manual].weaponLevel);
    }

    [Fact]
    public void SaveThenLoad_KeepsProgressWeaponsAndStock()
    {
        var saved = new GameState();
        saved.Load();
        saved.Day = 7;
        saved.Level = 3;
        saved.Money = 5000000000UL;            // beyond an int
        // 2^32 + 1, beyond a uint.
        saved.LevelReward = 4294967297UL;
        saved.Weapons[WeaponType.Cannon].weaponLevel = 12;
        saved.Weapons[WeaponType.Cannon].ascendLevel = 2;
        var bomb = saved.ManualWeapons[ManualWeaponType.Bomb];
        (bomb.weaponLevel, bomb.ascendLevel, bomb.count) = (4, 1, 3);
        saved.Save();
        // Money is stored as a decimal string, so the full ulong survives.
        Assert.Equal("5000000000", PlayerPrefs.GetString(Consts.MoneyKey, ""));

        var loaded = new GameState();
        loaded.Load();
        Assert.Equal((7, 3, 5000000000UL, 4294967297UL), (loaded.Day, loaded.Level, loaded.Money, loaded.LevelReward));
        var cannon = loaded.Weapons[WeaponType.Cannon];
        Assert.Equal((12, 2), (cannon.weaponLevel, cannon.ascendLevel));
        Assert.Equal(1, loaded.Weapons[WeaponType.Manual].weaponLevel);
        bomb = loaded.ManualWeapons[ManualWeaponType.Bomb];
        Assert.Equal((4, 1, 3), (bomb.weaponLevel, bomb.ascendLevel, bomb.count));
        // Untouched manual weapons read back with count 0.
        Assert.Equal(0, loaded.ManualWeapons[ManualWeaponType.Mine].count);
    }

    [Fact]
    public void Save_StoresIncomeAndDamageRatesOnlyAfter15Seconds()
    {
        var state = new GameState { PlayTime = 15, MoneyInCurrentPlay = 300, DamageInCurrentPlay = 100 };
        state.Save();
        // At exactly 15 seconds nothing is stored; the rates need more than 15.
        Assert.Equal(-1f, PlayerPrefs.GetFloat(Consts.IncomePerSecondKey, -1f));
        Assert.Equal(-1f, PlayerPrefs.GetFloat(Consts.DamagePerSecondKey, -1f));

        state.PlayTime = 20;
        state.Save();
        // 300 / 20 = 15 per second, and 100 / 20 = 5.
        Assert.Equal(15f, PlayerPrefs.GetFloat(Consts.IncomePerSecondKey, -1f));
        Assert.Equal(5f, PlayerPrefs.GetFloat(Consts.DamagePerSecondKey, -1f));
    }
}
