/*
 * Suit kinds with None first, so None is the enum's default value.
 */
namespace HamsterZombies.Model
{
    public enum SuitType
    {
        None,
        Soldier,
        Archer,
        Elegant,
        Viking
    }
}
