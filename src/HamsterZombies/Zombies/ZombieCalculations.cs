/*
 * Static formulas that scale zombie health, count and spawn rate with the day and level.
 */
namespace HamsterZombies.Zombies
{
    using System;

    using HamsterZombies.Scriptables;

    public static class ZombieCalculations
    {
        /// <summary>
        /// A boss counts as 1; otherwise the count is ceil(total health / one zombie's health): 100
        /// / 30 gives 4.
        /// </summary>
        public static ulong ZombieCount(ZombieObject zombie, int day, double healthSum)
        {
            if (zombie.isBoss)
            {
                return 1;
            }

            float zombieLife = ZombieLife(zombie, day);

            return (ulong)Math.Ceiling(healthSum / zombieLife);
        }

        /// <summary>
        /// 1.15 minus 0.01 per day: day 10 gives 1.05, and from day 95 on it stays at 0.2.
        /// </summary>
        public static float GenerationFrequency(int day)
        {
            float frequency = 1.15f - (0.01f * day);
            if (frequency < 0.2f)
            {
                frequency = 0.2f;
            }

            return frequency;
        }

        /// <summary>
        /// Adds a third of the base health per day after the first: base 30 on day 4 gives 60.
        /// </summary>
        public static float ZombieLife(ZombieObject zombie, int day)
        {
            return zombie.Life + (zombie.Life * ((day - 1) / 3f));
        }

        /// <summary>
        /// For day 2, level 1: x = 3, so 6 / 2000000 × 1300 + 44 ≈ 44.0039.
        /// </summary>
        public static double TotalZombiesLife(int day, int level)
        {
            float x = (day + level) / 2f * day;

            return (((((x - 1) * x) / 2000000 * 1300) + (8 * x + 20)));
        }
    }
}
