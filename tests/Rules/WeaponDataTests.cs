using HamsterZombies.Model;
using Xunit;

namespace Tests.Rules;

public class WeaponDataTests
{
    [Theory]
    [InlineData(WeaponType.Manual, 0, 18f)]            // floor(0.8 * 1.4^4) = 3, + 15 for the manual gun
    [InlineData(WeaponType.StandardShooter, 0, 79f)]   // floor(0.8 * 2.8^4) = 49, + 30
    [InlineData(WeaponType.StandardShooter, 1, 388f)]  // floor(0.8 * (2.8 + 4 * 0.45)^4) = 358, + 30
    public void BaseCost_GrowsWithTypeAndAscend(WeaponType type, int ascend, float expected)
    {
        Assert.Equal(expected, new WeaponData { weaponType = type, ascendLevel = ascend }.BaseCost);
    }

    [Fact]
    public void LevelsAndAscendsScaleCostDamageAndReload()
    {
        var weapon = new WeaponData { weaponType = WeaponType.StandardShooter, costIncreaseMultiplier = 1.1f,  // base cost 79
            baseDamage = 10, damageIncreaseMultiplier = 1.5f, baseReloadTime = 2 };
        Assert.Equal((79UL, 2686UL), (weapon.UpgradeCost, weapon.AscendCost));   // 79 * 1.1^37 = 2686.3
        Assert.Equal((15f, 2f), (weapon.Damage, weapon.ReloadTime));

        weapon.weaponLevel = 5;
        Assert.Equal((116UL, 2686UL), (weapon.UpgradeCost, weapon.AscendCost));  // ceil(79 * 1.1^(5 * 0.8)); the level does not count

        weapon.weaponLevel = 3;
        Assert.Equal(60f, weapon.Damage, 3);              // 10 * 4 * 1.5
        weapon.ascendLevel = 2;
        Assert.Equal(1060f, weapon.Damage, 3);            // + 10 * 50 * 2

        weapon.weaponLevel = 10;
        Assert.Equal(1.808764f, weapon.ReloadTime, 4);    // 2 * 0.990^10
        weapon.ascendLevel = 0;
        Assert.Equal(1.921424f, weapon.ReloadTime, 4);    // 2 * 0.996^10
    }
}

public class ManualWeaponDataTests
{
    [Theory]
    [InlineData(ManualWeaponType.Mine, 0, 0)]
    [InlineData(ManualWeaponType.Mine, 5, 3)]    // ceil(5 / 2)
    [InlineData(ManualWeaponType.Bomb, 5, 2)]    // ceil(5 / 4)
    [InlineData(ManualWeaponType.Mine, 40, 10)]  // capped at 10
    public void MaxCount_IsLevelOverTwiceTheTypeCappedAtTen(ManualWeaponType type, int level, int expected)
    {
        Assert.Equal(expected, new ManualWeaponData { weaponType = type, weaponLevel = level }.maxCount);
    }

    [Fact]
    public void LevelsAndAscendsScaleCostDamageAndUseTime()
    {
        var weapon = new ManualWeaponData { weaponType = ManualWeaponType.Bomb, baseUpgradeCost = 100,
            upgradeCostIncraseMultiplier = 1.5f, baseDamage = 8, baseUseTime = 10 };
        Assert.Equal((150UL, 1f, 10f), (weapon.UpgradeCost, weapon.Damage, weapon.UseTime));  // the cost of level 1; 8 * 1 / 8

        weapon.weaponLevel = 2;
        Assert.Equal(338UL, weapon.UpgradeCost);     // ceil(100 * 1.5^3)

        weapon.weaponLevel = 7;
        weapon.ascendLevel = 1;
        Assert.Equal(128f, weapon.Damage, 3);        // 8 * 8 / 8 + 8 * 15
        weapon.weaponLevel = 4;
        Assert.Equal(16f, weapon.UseTime, 3);        // 10 + 4 * 1.5

        weapon.baseUpgradeCost = 10;
        weapon.upgradeCostIncraseMultiplier = 1.1f;
        Assert.Equal(12718UL, weapon.AscendCost);    // 10 * 1.1^75 = 12718.9, whatever the level
    }
}
