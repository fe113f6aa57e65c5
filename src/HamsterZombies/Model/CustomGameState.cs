/*
 * Builds the game state for a custom challenge from a GameModeModel. The constructor copies the
 * mode's money, time limit and prep time, then its automatic and manual weapon tables, into the
 * fields inherited from GameState. DefaultGame reports false, which makes HamsterKing use the
 * mode's king speed multiplier instead of the FatKing rule. Load and Save are overridden with
 * empty bodies, so a custom state neither reads from nor writes to PlayerPrefs.
 */
using HamsterZombies.Hamsters;
using HamsterZombies.Model.Modes;
using HamsterZombies.Utils;
using System;
using UnityEngine;

namespace HamsterZombies.Model
{
    public class CustomGameState : GameState
    {
        private GameModeModel currentGameMode;
        public bool TimeLimited = false;
        public float TimeLimit = 0;
        public float PrepTime = 0;

        public override bool DefaultGame => false;

        public GameModeModel CurrentGameMode => currentGameMode;

        public CustomGameState(GameModeModel gameMode)
        {
            currentGameMode = gameMode;
            // Customs are mapped first, then the weapon tables replace the inherited weapon
            // entries.
            MapGameModeToState(currentGameMode);
        }


        public override void Load()
        {
        }

        public override void Save()
        {
        }

        private void MapGameModeToState(GameModeModel gameMode)
        {
            MapCustoms(gameMode);
            MapAutomaticWeapons(gameMode);
            MapManualWeapons(gameMode);
        }

        private void MapCustoms(GameModeModel mode)
        {
            Money = mode.Customs.Money;
            TimeLimited = mode.Customs.TimeLimited;
            TimeLimit = mode.Customs.Time;
            PrepTime = mode.Customs.PrepTime;
        }

        private void MapAutomaticWeapons(GameModeModel mode)
        {
            // When the mode defines no automatic weapons, the inherited Weapons entries are left
            // as GameState created them.
            if (mode.AutomaticWeapons == null)
                return;
            // Every WeaponType value gets a new WeaponData built from the mode's lazily filled
            // level and ascend tables. Only the type and the levels are set, so base stats such as
            // baseDamage keep their field defaults.
            foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
            {
                Weapons[weaponType] = new WeaponData
                {
                    weaponType = weaponType,
                    weaponLevel = mode.AutomaticWeapons.WeaponLevels[weaponType],
                    ascendLevel = mode.AutomaticWeapons.AscendLevels[weaponType],
                };
            }
        }


        private void MapManualWeapons(GameModeModel mode)
        {
            if (mode.ManualWeapons == null)
                return;
            foreach (ManualWeaponType weaponType in Enum.GetValues(typeof(ManualWeaponType)))
            {
                // Works like the automatic weapons, and also takes the starting count for each
                // manual weapon from WeaponCounts.
                ManualWeapons[weaponType] = new ManualWeaponData
                {
                    weaponType = weaponType,
                    weaponLevel = mode.ManualWeapons.WeaponLevels[weaponType],
                    ascendLevel = mode.ManualWeapons.AscendLevels[weaponType],
                    count = mode.ManualWeapons.WeaponCounts[weaponType]
                };
            }
        }


    }
}
