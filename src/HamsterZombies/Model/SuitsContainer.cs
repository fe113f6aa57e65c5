/*
 * Tracks the selected suit and the unlocked suits, with SuitType.None unlocked from construction.
 * Load reads the selection and adds each suit whose unlock flag equals 1, with no duplicates. Save
 * writes the selection and sets the flag to 1 for each unlocked suit, and never clears a flag.
 */
using HamsterZombies.Common;
using HamsterZombies.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace HamsterZombies.Model
{
    public class SuitsContainer : ISaveable
    {
        public SuitType SelectedSuit { get; set; }
        public List<SuitType> UnlockedSuits { get; set; }
        public SuitsContainer()
        {
            UnlockedSuits = new List<SuitType>() { SuitType.None };
        }

        public void Load()
        {
            // A missing key selects SuitType.None.
            SelectedSuit = (SuitType)PlayerPrefs.GetInt(Consts.SuitKey, (int)SuitType.None);

            foreach (SuitType suitType in Enum.GetValues(typeof(SuitType)))
            {
                if (PlayerPrefs.GetInt(string.Format(Consts.UnlockedSuit, suitType.Readable()), 0) == 1)
                {
                    if (!UnlockedSuits.Contains(suitType))
                    {
                        UnlockedSuits.Add(suitType);
                    }
                }
            }
        }

        public void Save()
        {
            PlayerPrefs.SetInt(Consts.SuitKey, (int)SelectedSuit);
            foreach (var unlockedSuit in UnlockedSuits)
            {
                PlayerPrefs.SetInt(string.Format(Consts.UnlockedSuit, unlockedSuit.Readable()), 1);
            }
        }
    }
}
