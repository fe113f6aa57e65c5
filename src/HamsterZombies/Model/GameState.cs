/*
 * Holds the progress of one save: day, level, money, last level reward, levels for automatic and
 * manual weapons, and statistics for the current play. Load and Save each pass a list of separate
 * steps to Tools.TryCatchSequence, and each step reads or writes one group of PlayerPrefs keys.
 * Weapon keys are built by formatting a Consts pattern with the enum value's Readable name, so
 * Load and Save must format them the same way for values to round-trip. Subclasses can override
 * Load, Save and DefaultGame, as CustomGameState does.
 */
using HamsterZombies.Common;
using HamsterZombies.Hamsters;
using HamsterZombies.Utils;
using System;
using System.Text;
using UnityEngine;


namespace HamsterZombies.Model
{
    public class GameState : ISaveable
    {
        public int Day = 1;
        public int Level { get; set; } = 1;
        /// <summary>
        /// Money is a ulong, so it is stored as a string, since PlayerPrefs holds only int, float
        /// and string values.
        /// </summary>
        public ulong Money { get; set; } = 2;
        public ulong LevelReward { get; set; } = 0;
        EnumArray<WeaponData, WeaponType> weapons = new EnumArray<WeaponData, WeaponType>();
        EnumArray<ManualWeaponData, ManualWeaponType> manualWeapons = new EnumArray<ManualWeaponData, ManualWeaponType>();

        public EnumArray<WeaponData, WeaponType> Weapons => weapons;
        public EnumArray<ManualWeaponData, ManualWeaponType> ManualWeapons => manualWeapons;

        public float PlayTime { get; set; }
        public ulong MoneyInCurrentPlay { get; set; }
        public float DamageInCurrentPlay { get; set; }
        /// <summary>
        /// Not a real number when PlayTime is 0, because float division gives NaN or infinity; Save
        /// only persists it once PlayTime exceeds 15.
        /// </summary>
        public float MoneyPerSecond => ((float)MoneyInCurrentPlay / PlayTime);
        public virtual bool DefaultGame => true;

        public virtual void Load()
        {
            // Missing keys give day 1, level 1, money 0 and reward 0, so the Money initializer of
            // 2 is replaced on load. A money string that fails to parse also yields 0.
            Tools.TryCatchSequence(
                () => Day = PlayerPrefs.GetInt(Consts.DayKey, 1),
                () => Level = PlayerPrefs.GetInt(Consts.LevelKey, 1),
                () => { ulong result = 0; string money = PlayerPrefs.GetString(Consts.MoneyKey, "0"); Money = (UInt64.TryParse(money, out result)) ? result : 0; },
                () => { ulong result = 0; UInt64.TryParse(PlayerPrefs.GetString(Consts.LevelRewardKey, "0"), out result); LevelReward = result; },

                () =>
                {
                    foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
                    {
                        string readable = weaponType.Readable();
                        // When no key exists, the Manual type defaults to level 1 and every other
                        // automatic weapon to 0.
                        Weapons[weaponType] = new WeaponData
                        {
                            weaponType = weaponType,
                            weaponLevel = PlayerPrefs.GetInt(string.Format(Consts.WeaponKey, readable), weaponType == WeaponType.Manual ? 1 : 0),
                            ascendLevel = PlayerPrefs.GetInt(string.Format(Consts.AscendKey, readable), 0),
                        };
                    }
                },
                () =>
                {
                    foreach (ManualWeaponType weaponType in Enum.GetValues(typeof(ManualWeaponType)))
                    {
                        string readable = weaponType.Readable();
                        // Manual weapons default to level 0, ascend 0 and count 0 when nothing is
                        // saved.
                        ManualWeapons[weaponType] = new ManualWeaponData
                        {
                            weaponType = weaponType,
                            weaponLevel = PlayerPrefs.GetInt(string.Format(Consts.ManualLevelKey, readable), 0),
                            ascendLevel = PlayerPrefs.GetInt(string.Format(Consts.ManualAscendKey, readable), 0),
                            count = PlayerPrefs.GetInt(string.Format(Consts.ManualCount, readable), 0),
                        };
                    }
                }
                );

        }

        public virtual void Save()
        {
            // Income and damage per second are written only after more than 15 seconds of play,
            // which keeps the PlayTime division away from zero and from very short sessions.
            Tools.TryCatchSequence(
                () => PlayerPrefs.SetInt(Consts.DayKey, Day),
                () => PlayerPrefs.SetInt(Consts.LevelKey, Level),
                () => PlayerPrefs.SetString(Consts.MoneyKey, Money.ToString()),
                () => PlayerPrefs.SetString(Consts.LevelRewardKey, LevelReward.ToString()),
                () => { if (PlayTime > 15) PlayerPrefs.SetFloat(Consts.IncomePerSecondKey, MoneyPerSecond); },
                () => { if (PlayTime > 15) PlayerPrefs.SetFloat(Consts.DamagePerSecondKey, DamageInCurrentPlay / PlayTime); },
                () =>
                {
                    foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
                    {
                        string readable = weaponType.Readable();
                        // A null entry is saved as 0 instead of throwing.
                        PlayerPrefs.SetInt(string.Format(Consts.WeaponKey, readable), Weapons[weaponType]?.weaponLevel ?? 0);
                        PlayerPrefs.SetInt(string.Format(Consts.AscendKey, readable), Weapons[weaponType]?.ascendLevel ?? 0);
                    }
                },
                () =>
                {
                    foreach (ManualWeaponType weaponType in Enum.GetValues(typeof(ManualWeaponType)))
                    {
                        string readable = weaponType.Readable();
                        PlayerPrefs.SetInt(string.Format(Consts.ManualLevelKey, readable), ManualWeapons[weaponType]?.weaponLevel ?? 0);
                        PlayerPrefs.SetInt(string.Format(Consts.ManualAscendKey, readable), ManualWeapons[weaponType]?.ascendLevel ?? 0);
                        PlayerPrefs.SetInt(string.Format(Consts.ManualCount, readable), ManualWeapons[weaponType]?.count ?? 0);
                    }
                }
            );
        }
    }
}
