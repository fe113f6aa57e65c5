/*
 * Parameterless Load and Save, so each implementer picks its own storage and key.
 */
namespace HamsterZombies.Common
{
    public interface ISaveable
    {
        void Load();
        void Save();
    }
}
