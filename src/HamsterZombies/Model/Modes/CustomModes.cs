/*
 * Serializable settings for one mode: time limit, prep time, starting money and king speed
 * multiplier.
 */
using UnityEngine;

namespace HamsterZombies.Model.Modes
{
    [System.Serializable]
    public class CustomModes
    {
        public bool TimeLimited;
        public float Time;
        public float PrepTime;
        public ulong Money;
        public float KingSpeed;
    }
}
