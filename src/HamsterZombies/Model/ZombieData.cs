/*
 * Serializable settings for one zombie entry: name, count, frequency, health, and speed and reward
 * modifiers.
 */
using System;

namespace HamsterZombies.Model
{
    [Serializable]
    public class ZombieData
    {
        public string ZombieName;
        public UInt64 Count;
        public float Frequency;
        public float Health;
        public float SpeedModifier;
        public float RewardModifier;
    }
}
