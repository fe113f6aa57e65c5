/*
 * Keeps the whole player profile in static members: the current GameState, jewels, timed damage,
 * money and attack speed bonuses, suits, reset progress, defeated cats and option flags. The
 * static constructor calls Load, so the first use of any member reads PlayerPrefs. Save writes
 * everything back and records the last active time. The damage and reload helpers combine base
 * values with the bonus containers and the reset damage bonus. GameState can be swapped, for
 * example for a CustomGameState, and Load and Save then go through that object's overrides.
 */
using HamsterZombies.Common;
using HamsterZombies.Hamsters;
using HamsterZombies.Model.Modes;
using HamsterZombies.Scriptables;
using HamsterZombies.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


namespace HamsterZombies.Model
{
    public static class PlayerState
    {
        public static GameState GameState { get; set; } = new GameState();
        private static int jewels;
        private static BonusContainer damageBonuses = new BonusContainer("damage");
        private static BonusContainer moneyBonuses = new BonusContainer("money");
        private static BonusContainer atkSpeedBonuses = new BonusContainer("atkspeed");
        public static DateTime LastActive { get; set; } = DateTime.Now;
        public static int ResetNumber { get; set; }
        /// <summary>
        /// With ResetNumber 0 this is day 20, then 30, 40 and so on.
        /// </summary>
        public static int NextTimeTravelDay => 20 + 10 * ResetNumber;

        public static float ResetDamageBonus { get; set; } = 1.0f;
        /// <summary>
        /// ResetNumber 0 on day 30 gives 2 - 1 + 0.05 * 1 * 10 = 1.5. Days before NextTimeTravelDay
        /// make the second term negative.
        /// </summary>
        public static float CurrentResetDamageReward => Mathf.Pow(2, ResetNumber + 1) - 1 + 0.05f * (ResetNumber + 1) * (GameState.Day - NextTimeTravelDay);
        /// <summary>
        /// ResetNumber 0 on day 30 gives (int)(1 * 8 + 10 / 10) + 30 = 39. The day term uses float
        /// division before it is truncated.
        /// </summary>
        public static int CurrentResetJewelReward => (int)((ResetNumber + 1) * (8 + ResetNumber) + ((GameState.Day - NextTimeTravelDay) / (10f / (ResetNumber + 1)))) + 30;
        /// <summary>
        /// Keys are zombie names; LoadDefeatedCats fills it and SaveDefeatedCats writes it.
        /// </summary>
        public static Dictionary<string, bool> DefeatedCats = new Dictionary<string, bool>();
        public static bool FatKing { get; set; } = false;
        public static bool OrganizedIdle { get; set; } = false;
        public static bool DisplayIntro { get; set; } = false;
        public static bool ShowAds { get; set; } = true;


        private static SuitsContainer suits = new SuitsContainer();

        public static BonusContainer DamageBonuses => damageBonuses;
        public static BonusContainer MoneyBonuses => moneyBonuses;
        public static BonusContainer AtkSpeedBonuses => atkSpeedBonuses;
        public static SuitsContainer Suits => suits;
        public static GameModeModel CurrentChallenge { get; set; }

        static PlayerState()
        {
            Load();
        }

        public static float CalculateDamage(float baseDamage)
        {
            // A combined bonus of 1.5 and a reset bonus of 2 turn a base damage of 10 into 30.
            return baseDamage * DamageBonuses.TotalBonus * ResetDamageBonus;
        }
        public static float CalculateReloadTime(float baseReloadTime)
        {
            // Divides by the bonus, so a TotalBonus of 1.5 turns a 3 second reload into 2 seconds.
            return baseReloadTime / AtkSpeedBonuses.TotalBonus;
        }

        public static int Jewels
        {
            get
            {
                return jewels;
            }
            set
            {
                jewels = value;
            }
        }

        public static bool CalculateJewelsBuy(int price)
        {
            // Refuses and leaves the jewels untouched when the price exceeds the balance; a price
            // equal to the balance is allowed and leaves 0.
            if (price > Jewels)
                return false;
            Jewels -= price;
            return true;
        }

        public static void RewardDamageAdBonus()
        {
            // Each call adds a separate BonusModel instead of extending an existing one.
            DamageBonuses.AddBonus(new BonusModel
            {
                remainingTime = 900,
                value = 1.5f
            });
        }

        public static void RewardMoneyAdBonus()
        {
            MoneyBonuses.AddBonus(new BonusModel
            {
                remainingTime = 900,
                value = 2.0f
            });
        }

        public static void RewardAtkSpeedBonus()
        {
            AtkSpeedBonuses.AddBonus(new BonusModel
            {
                remainingTime = 900,
                value = 1.5f
            });
        }

        public static void RewardJewelAdBonus(int jewels)
        {
            Debug.Log($"Rewarded: {jewels} jewels");
            Jewels += jewels;
        }

        public static void Load()
        {
            // When keys are missing, ShowAds, FatKing and OrganizedIdle default to on and
            // DisplayIntro to off. LastActive falls back to the current time, and it is parsed
            // from a Windows file time string.
            Tools.TryCatchSequence(
            () => ResetDamageBonus = PlayerPrefs.GetFloat(Consts.ResetDamageBonus, 1),
            () => DisplayIntro = PlayerPrefs.GetInt(Consts.DisplayIntroKey, 0) == 1,
            () => ResetNumber = PlayerPrefs.GetInt(Consts.ResetNumberKey, 0),
            () => ShowAds = PlayerPrefs.GetInt(Consts.ShowAdsKey, 1) == 1,
            () => FatKing = PlayerPrefs.GetInt(Consts.FatKingKey, 1) == 1,
            () => OrganizedIdle = PlayerPrefs.GetInt(Consts.OrganizedIdleKey, 1) == 1,

            () => GameState.Load(),
            () => Suits.Load(),
            () => DamageBonuses.Load(),
            () => MoneyBonuses.Load(),
            () => AtkSpeedBonuses.Load(),
            () => Jewels = PlayerPrefs.GetInt(Consts.JewelsKey, 0),
            () => LastActive = DateTime.FromFileTime(Int64.Parse(PlayerPrefs.GetString(Consts.LastActiveKey, DateTime.Now.ToFileTime().ToString()))));
        }

        public static void Save()
        {
            // Defeated cats are written before GameState, and LastActive is refreshed last so that
            // it records the moment of this save.
            Tools.TryCatchSequence(
                () => PlayerPrefs.SetInt(Consts.JewelsKey, Jewels),
                () => PlayerPrefs.SetFloat(Consts.ResetDamageBonus, ResetDamageBonus),
                () => PlayerPrefs.SetInt(Consts.DisplayIntroKey, DisplayIntro ? 1 : 0),
                () => PlayerPrefs.SetInt(Consts.ResetNumberKey, ResetNumber),
                () => PlayerPrefs.SetInt(Consts.ShowAdsKey, ShowAds ? 1 : 0),
                () => PlayerPrefs.SetInt(Consts.FatKingKey, FatKing ? 1 : 0),
                () => PlayerPrefs.SetInt(Consts.OrganizedIdleKey, OrganizedIdle ? 1 : 0),

                () => SaveDefeatedCats(),
                () => GameState.Save(),
                () => Suits.Save(),
                () => DamageBonuses.Save(),
                () => MoneyBonuses.Save(),
                () => AtkSpeedBonuses.Save(),
                () => {
                    LastActive = DateTime.Now;
                    PlayerPrefs.SetString(Consts.LastActiveKey, DateTime.Now.ToFileTime().ToString());
                });
        }

        /// <summary>
        /// Each zombie name is read as its own PlayerPrefs key, and any value above 0 counts as
        /// defeated. An existing entry is overwritten, so a name found in both lists takes its
        /// boss-list value.
        /// </summary>
        public static void LoadDefeatedCats(List<ZombieObject> regularCat, List<ZombieObject> bossCat)
        {
            for (int i = 0; i < regularCat.Count; i++)
            {
                var key = regularCat[i].ZombieName;
                var result = PlayerPrefs.GetInt(key, 0) > 0;
                if (!DefeatedCats.ContainsKey(key))
                {
                    DefeatedCats.Add(key, result);
                }
                else
                {
                    DefeatedCats[key] = result;
                }
            }

            for (int i = 0; i < bossCat.Count; i++)
            {
                var key = bossCat[i].ZombieName;
                var result = PlayerPrefs.GetInt(key, 0) > 0;
                if (!DefeatedCats.ContainsKey(key))
                {
                    DefeatedCats.Add(key, result);
                }
                else
                {
                    DefeatedCats[key] = result;
                }
            }
        }

        public static void SaveDefeatedCats()
        {
            foreach (var item in DefeatedCats)
            {
                // Defeated cats are stored as 10 and all others as 0; LoadDefeatedCats only checks
                // for a value above 0.
                int result = item.Value ? 10 : 0;
                PlayerPrefs.SetInt(item.Key, result);
            }
        }
    }
}
