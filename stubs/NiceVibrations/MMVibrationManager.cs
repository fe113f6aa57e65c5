// Stand-in for the device's haptics (MoreMountains.NiceVibrations): Haptic logs the type.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact, MediumImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) => Debug.Log("Haptic " + type);
    }
}
