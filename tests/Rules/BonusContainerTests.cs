/*
 * Checks a bonus container as its tests use it: added bonuses wait until marked started, a refresh
 * moves started ones into the active set, and the active values multiply into TotalBonus.
 * ProgressTime counts down active bonuses only and drops those that run out. Save and Load carry
 * both sets through PlayerPrefs under a key built from the container's name.
 */
using System.Linq;
using HamsterZombies.Common;
using HamsterZombies.Model;
using UnityEngine;
using Xunit;

namespace Tests.Rules;

public class BonusContainerTests
{
    /// <summary>
    /// This class does not derive from GameTest, so it resets the engine itself, without the save
    /// and scene setup.
    /// </summary>
    public BonusContainerTests() => EngineHost.Reset();

    [Fact]
    public void BonusesWaitUntilStarted_ThenMultiplyIntoTheTotal()
    {
        var container = new BonusContainer("damage");
        var first = new BonusModel { value = 1.5f, remainingTime = 100 };
        var second = new BonusModel { value = 2f, remainingTime = 100 };
        container.AddBonus(first);
        container.AddBonus(second);
        container.RefreshContainer();
        Assert.Equal(new[] { first, second }, container.ToArray());
        Assert.Empty(container.activeBonuses);
        // With nothing active the total is 1, the neutral value for a product.
        Assert.Equal(1f, container.TotalBonus);

        first.started = true;
        container.RefreshContainer();
        Assert.Equal(new[] { second }, container.ToArray());
        Assert.Equal(new[] { first }, container.activeBonuses);
        Assert.Equal(1.5f, container.TotalBonus);

        second.started = true;
        container.RefreshContainer();
        Assert.Empty(container);
        // 1.5 × 2 = 3, so active values multiply rather than add.
        Assert.Equal(3f, container.TotalBonus);
    }

    [Fact]
    public void ProgressTime_CountsDownActiveOnes_DropsRunOutOnes()
    {
        var container = new BonusContainer("money");
        var longer = new BonusModel { value = 2f, remainingTime = 100, started = true };
        var shorter = new BonusModel { value = 1.5f, remainingTime = 30, started = true };
        var waiting = new BonusModel { value = 3f, remainingTime = 10 };
        container.AddBonus(longer);
        container.AddBonus(shorter);
        container.RefreshContainer();
        // Added after the refresh and never started, so it stays waiting and its time should not
        // count down.
        container.AddBonus(waiting);

        // After 40: longer goes from 100 to 60, shorter's 30 runs out and it is dropped, waiting
        // keeps 10, and the total is longer's 2 alone.
        container.ProgressTime(40);

        Assert.Equal(new[] { longer }, container.activeBonuses);
        Assert.Equal((60f, 10f, 2f), (longer.remainingTime, waiting.remainingTime, container.TotalBonus));
    }

    [Fact]
    public void SaveThenLoad_KeepsWaitingAndActiveUnderTheContainersKey()
    {
        var saved = new BonusContainer("atkspeed");
        saved.AddBonus(new BonusModel { value = 1.5f, remainingTime = 900, started = true });
        saved.RefreshContainer();
        saved.AddBonus(new BonusModel { value = 2f, remainingTime = 300 });
        saved.Save();
        Assert.NotEqual("", PlayerPrefs.GetString(string.Format(Consts.BonusContrainerKey, "atkspeed"), ""));

        var loaded = new BonusContainer("atkspeed");
        loaded.Load();
        var waiting = Assert.Single(loaded);
        Assert.Equal((2f, 300f, false), (waiting.value, waiting.remainingTime, waiting.started));
        var active = Assert.Single(loaded.activeBonuses);
        Assert.Equal((1.5f, 900f, true), (active.value, active.remainingTime, active.started));

        var other = new BonusContainer("damage");  // nothing saved under its key
        other.AddBonus(new BonusModel { value = 4f });
        // With nothing saved under its key, Load leaves the container empty, so the bonus added
        // before it is dropped and the total falls back to 1.
        other.Load();
        Assert.Empty(other);
        Assert.Equal(1f, other.TotalBonus);
    }
}
