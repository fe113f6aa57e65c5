/*
 * Swaps the suit sprite on hamster objects. Start fills an enum-indexed table from the serialized
 * sprites. SetSuit looks up a suit type and assigns that sprite to the SpriteRenderer of every
 * active object tagged "hamster" at that moment. When the table entry is null, including lookups
 * made before Start has run, SetSuit falls back to noSuit.
 */
using System.Collections.Generic;
using HamsterZombies.Model;
using UnityEngine;

namespace HamsterZombies.Hamsters
{
    public class HamsterSuitsController : MonoBehaviour
    {
        [SerializeField]
        private Sprite noSuit;

        [SerializeField]
        private Sprite armySuit;

        [SerializeField]
        private Sprite archerSuit;

        [SerializeField]
        private Sprite elegantSuit;

        [SerializeField]
        private Sprite vikingSuit;

        private List<SpriteRenderer> allHamsters = new List<SpriteRenderer>();
        /// <summary>
        /// Any slot not set in Start stays null. SetSuit turns a null slot into noSuit, while
        /// GetSuitSprite returns it as is.
        /// </summary>
        private EnumArray<Sprite, SuitType> suitOptions = new EnumArray<Sprite, SuitType>();

        private void Start()
        {
            suitOptions[SuitType.None] = noSuit;
            suitOptions[SuitType.Soldier] = armySuit;
            suitOptions[SuitType.Archer] = archerSuit;
            suitOptions[SuitType.Elegant] = elegantSuit;
            suitOptions[SuitType.Viking] = vikingSuit;
        }

        public void SetSuit(SuitType suitType)
        {
            SetSuit(suitOptions[suitType]);
        }

        public Sprite GetSuitSprite(SuitType suitType)
        {
            return suitOptions[suitType];
        }

        private void SetSuit(Sprite suit)
        {
            // Hamsters are searched again on every call, so newly tagged active objects are
            // included. Inactive objects are not returned by FindGameObjectsWithTag.
            FindAllHamsters();
            Sprite suitSprite = suit != null ? suit : noSuit;
            for (int i = 0; i < allHamsters.Count; i++)
            {
                allHamsters[i].sprite = suitSprite;
            }
        }

        private void FindAllHamsters()
        {
            // The list is cleared first, so renderers found by an earlier call don't carry over.
            allHamsters.Clear();
            GameObject[] hamsters = GameObject.FindGameObjectsWithTag("hamster");
            if (hamsters != null && hamsters.Length > 0)
            {
                for (int i = 0; i < hamsters.Length; i++)
                {
                    SpriteRenderer renderer = hamsters[i].GetComponent<SpriteRenderer>();
                    if (renderer != null)
                    {
                        allHamsters.Add(renderer);
                    }
                }
            }
        }
    }
}
