/*
 * Static key strings for player state, weapons, manual weapons, settings and hints, plus a game
 * speed factor. Keys containing {0} are composite-format templates, so each value put into the
 * placeholder gives its own separate key. Keys without a placeholder name a single value.
 */
using UnityEngine;

namespace HamsterZombies.Common
{
    public static class Consts
    {
        /// <summary>
        /// GameSpeed is static readonly rather than const, so it is set at type initialisation and
        /// can't be used where a compile-time constant is required.
        /// </summary>
        public static readonly float GameSpeed = 1;

        #region Player State

        public static readonly string DayKey = "day";
        public static readonly string LevelKey = "level";
        public static readonly string DaysToNextBossKey = "daysToBoss";
        public static readonly string BossesBeatenKey = "beatenBosses";
        public static readonly string MoneyKey = "money";
        public static readonly string JewelsKey = "jewels";
        public static readonly string LastActiveKey = "lastActive";
        public static readonly string DisplayIntroKey = "displayIntro";

        public static readonly string ResetDamageBonus = "resetDmgBonus";
        /// <summary>
        /// Each value formatted into the placeholder gives a distinct key, so one template covers
        /// any number of items.
        /// </summary>
        public static readonly string BonusContrainerKey = "{0}_bonusContainer";
        public static readonly string IncomePerSecondKey = "incomePerSecond";
        public static readonly string DamagePerSecondKey = "damagePerSecond";
        public static readonly string ResetNumberKey = "resetNumber";
        public static readonly string LevelRewardKey = "levelReward";

        public static readonly string SuitKey = "suit";
        public static readonly string UnlockedSuit = "{0}_suit";

        public static readonly string ShowAdsKey = "premium_ads";
        public static readonly string FatKingKey = "fatking";
        public static readonly string OrganizedIdleKey = "organizedidle";

        #endregion //Player State

        #region Weapons

        /// <summary>
        /// Formatting the same value into both templates gives two separate keys. For example, "x"
        /// yields "x_weaponLevel" and "x_ascendLevel".
        /// </summary>
        public static readonly string WeaponKey = "{0}_weaponLevel";
        public static readonly string AscendKey = "{0}_ascendLevel";

        #endregion //Weapons

        #region Manual Weapons

        /// <summary>
        /// This key has no {0}, so it stays one fixed string unless a caller concatenates something
        /// onto it.
        /// </summary>
        public static readonly string ManualWeaponUnlocked = "_manualWeaponUnlocked";
        public static readonly string ManualLevelKey = "{0}_manualWeaponLevel";
        public static readonly string ManualAscendKey = "{0}_manualAscendLevel";
        public static readonly string ManualCount = "{0}_manualCount";

        #endregion //Manual Weapons

        #region Settings

        public static readonly string Settings_Volume_Music = "set_music";
        public static readonly string Settings_Vibrations = "set vibrations";
        public static readonly string Settings_Horizontal_Manual = "set_horizontal";
        public static readonly string Settings_Vertical_Manual = "set_vertical";
        public static readonly string Settings_BloodCount = "set_bloodcount";
        public static readonly string Settings_FloatingsCount = "set_floatingcount";

        #endregion //Settings

        #region With hint

        public static readonly string Hints_BonusesHintShown_Key = "bonuses_hint";

        #endregion //With hint
    }
}
