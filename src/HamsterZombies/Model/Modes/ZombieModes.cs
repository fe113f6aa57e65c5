/*
 * Serializable holder for a nested list of ZombieData entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Model.Modes
{
    [Serializable]
    public class ZombieModes
    {
        public List<List<ZombieData>> ZombieLevelsData;
    }
}
