/*
 * Plain holder for a level time and a total health, both starting at zero.
 */
using HamsterZombies;
using HamsterZombies.Common;
using HamsterZombies.Hamsters;
using HamsterZombies.Utils;
using UnityEngine;

namespace HamsterZombies.Model
{
    public class SimulatedLevel
    {
        public float LevelTime { get; set; } = 0f;
        public double TotalHealth { get; set; } = 0;
    }


}
