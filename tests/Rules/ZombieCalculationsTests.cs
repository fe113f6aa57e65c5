using HamsterZombies.Scriptables;
using HamsterZombies.Zombies;
using Xunit;

namespace Tests.Rules;

public class ZombieCalculationsTests
{
    [Theory]
    [InlineData(300f, 1, 1000.0, false, 4UL)]   // 1000 / 300 rounds up
    [InlineData(300f, 1, 900.0, false, 3UL)]    // an exact division stays
    [InlineData(30f, 4, 1000.0, false, 17UL)]   // life 30 grows by a third a day to 60 on day 4: 1000 / 60
    [InlineData(30f, 4, 1000.0, true, 1UL)]     // a boss always counts one
    public void ZombieCount_DividesHealthByTheDaysLifeRoundingUp(float life, int day, double healthSum, bool boss, ulong expected)
    {
        var zombie = new ZombieObject { Life = life, isBoss = boss };

        Assert.Equal(expected, ZombieCalculations.ZombieCount(zombie, day, healthSum));
    }

    [Theory]
    [InlineData(1, 1.14f)]
    [InlineData(50, 0.65f)]
    [InlineData(95, 0.2f)]
    [InlineData(200, 0.2f)]   // the floor
    public void GenerationFrequency_DropsByAHundredthPerDayDownToTheFloor(int day, float expected)
    {
        Assert.Equal(expected, ZombieCalculations.GenerationFrequency(day), 4);
    }

    [Theory]
    [InlineData(1, 1, 28.0)]          // x = 1
    [InlineData(2, 1, 44.0039)]       // x = 3: 6 / 2000000 * 1300 + 44
    [InlineData(10, 10, 826.435)]     // x = 100: 9900 / 2000000 * 1300 + 820
    public void TotalZombiesLife_FollowsTheDayAndLevelFormula(int day, int level, double expected)
    {
        Assert.Equal(expected, ZombieCalculations.TotalZombiesLife(day, level), 3);
    }
}
