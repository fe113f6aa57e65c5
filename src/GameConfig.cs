/*
 * Holds shared tuning values as statics. All are readonly except GameSpeed, which IntervalDisplay
 * reads as its refresh period in seconds.
 */
using UnityEngine;

public static class GameConfig
{
    /// <summary>
    /// Because GameSpeed is writable, it can change at runtime. IntervalDisplay only picks up its
    /// wait length when its coroutine starts.
    /// </summary>
    public static float GameSpeed = 0.1f;
    public static readonly int DaysToFirstBoss = 5;
    public static readonly float AdsDelay = 60f;
    public static readonly float AdWatchedCooldown = 120f;
    public static readonly float AdNotWatchedCooldown = 60f;


    public static readonly float Base_ManualXPos = 0f;
    public static readonly float Base_ManualYPos = 0f;

    public static readonly int MaxZombiePool = 100;
    public static readonly int DefaultFloatingTextsPool = 50;
    public static readonly int DefaultBloodPool = 50;
    public static readonly int EffectsPoolSize = 40;

    public static readonly int AscendLevel = 30;

    public static readonly float ProjectileMinPower = 3800f;
    public static readonly float ProjectileMaxPower = 4100f;

    public static readonly float FireWeaponTickTime = 0.4f;

    public static readonly int MaxZombieOnScreen = 75;

    /// <summary>
    /// Row n holds n + 1 proportions, and every row sums to 1. For example, the third row is 0.2 +
    /// 0.3 + 0.5. A row count of seven means no row exists for more than seven parts.
    /// </summary>
    public static readonly float[][] ZombieHealthProportions = new float[][]
    {
        new float[]{ 1 },
        new float[]{ 0.4f, 0.6f },
        new float[]{ 0.2f, 0.3f, 0.5f },
        new float[]{ 0.1f, 0.2f, 0.3f, 0.4f },
        new float[]{ 0.1f, 0.15f, 0.2f, 0.25f, 0.3f },
        new float[]{ 0.1f, 0.15f, 0.15f, 0.2f, 0.25f, 0.15f },
        new float[]{ 0.05f, 0.1f, 0.15f, 0.2f, 0.25f, 0.15f, 0.1f }
    };
}
