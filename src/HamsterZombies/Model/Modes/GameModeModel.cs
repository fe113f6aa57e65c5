/*
 * Serializable description of one challenge: title, description, reward and required day, plus
 * nested settings, weapon tables and zombie data.
 */
using System;
using UnityEngine;

namespace HamsterZombies.Model.Modes
{
    [Serializable]
    public class GameModeModel
    {
        public string Title;
        public string Description;
        public int Reward;
        public int RequiredDay;

        public CustomModes Customs;
        public WeaponModes<WeaponType> AutomaticWeapons;
        public ManualWeaponModes ManualWeapons;
        public ZombieModes Zombies;
    }
}
