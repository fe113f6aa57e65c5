/*
 * Three golden effect sizes, largest first, numbered 0 to 2.
 */
namespace HamsterZombies.Weapons
{
    public enum EffectType
    {
        GoldenBig,
        GoldenMedium,
        GoldenSmall
    }
}
