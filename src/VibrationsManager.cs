/*
 * Plays a light haptic impact unless the stored vibrations setting, which defaults to 1, is zero
 * or less.
 */
using MoreMountains.NiceVibrations;
using HamsterZombies.Common;
using UnityEngine;

public static class VibrationsManager
{
    public static void HandleVibrations(HapticTypes vibrationType) {
        if (PlayerPrefs.GetInt(Consts.Settings_Vibrations, 1) > 0) {
            MMVibrationManager.Haptic(HapticTypes.LightImpact);
        }
    }
}
