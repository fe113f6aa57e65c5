using HamsterZombies.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace HamsterZombies.Model
{
    /// <summary>
    /// Bonuses of one kind. Enumerating gives the waiting ones; RefreshContainer moves the started
    /// ones to activeBonuses, which count down and multiply into TotalBonus.
    /// </summary>
    public class BonusContainer : ISaveable, IEnumerable<BonusModel>
    {
        public List<BonusModel> activeBonuses = new List<BonusModel>();
        private List<BonusModel> waitingBonuses = new List<BonusModel>();
        private readonly string id;

        public BonusContainer(string id)
        {
            this.id = id;
        }

        /// <summary>
        /// Product of the active values, 1 with none active.
        /// </summary>
        public float TotalBonus
        {
            get
            {
                float total = 1f;
                foreach (var bonus in activeBonuses)
                {
                    total *= bonus.value;
                }
                return total;
            }
        }

        public void AddBonus(BonusModel bonus)
        {
            waitingBonuses.Add(bonus);
        }

        public void RefreshContainer()
        {
            // The lists are only touched when something was started, so a caller enumerating the
            // waiting bonuses is not disturbed by a refresh with nothing to move.
            if (!waitingBonuses.Exists(b => b.started))
                return;
            activeBonuses.AddRange(waitingBonuses.FindAll(b => b.started));
            waitingBonuses.RemoveAll(b => b.started);
        }

        public void ProgressTime(float seconds)
        {
            foreach (var bonus in activeBonuses)
            {
                bonus.remainingTime -= seconds;
            }
            activeBonuses.RemoveAll(b => b.remainingTime <= 0);
        }

        public void Load()
        {
            var saved = JsonUtility.FromJson<SavedBonuses>(PlayerPrefs.GetString(string.Format(Consts.BonusContrainerKey, id), "{}"));
            waitingBonuses = saved?.waiting ?? new List<BonusModel>();
            activeBonuses = saved?.active ?? new List<BonusModel>();
        }

        public void Save()
        {
            var saved = new SavedBonuses { waiting = waitingBonuses, active = activeBonuses };
            PlayerPrefs.SetString(string.Format(Consts.BonusContrainerKey, id), JsonUtility.ToJson(saved));
        }

        public IEnumerator<BonusModel> GetEnumerator()
        {
            return waitingBonuses.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        [Serializable]
        private class SavedBonuses
        {
            public List<BonusModel> waiting;
            public List<BonusModel> active;
        }
    }
}
