/*
 * Pools floating text labels for damage and money pop-ups. FillQueue builds the pool from a saved
 * size, and DisplayText cycles through it. It takes the label at the front, moves it over the
 * world position, shows the text and puts it back at the end. When more pop-ups come than the pool
 * holds, the oldest label is reused. A static Instance, set in Awake, lets callers reach the pool.
 */
using System;
using System.Collections.Generic;
using System.Text;
using HamsterZombies.Common;
using HamsterZombies.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace HamsterZombies.UI
{
    public class FloatingTextsController : MonoBehaviour
    {
        [SerializeField] 
        private RectTransform floatingSpace = default;
        
        [SerializeField]
        private FloatingText floatingTextPrefab;

        /// <summary>
        /// Holds every pooled label, active or not. Its size is the most pop-ups that can be
        /// visible at the same time.
        /// </summary>
        private Queue<FloatingText> floatingQueue = new Queue<FloatingText>();

        public static FloatingTextsController Instance;

        public int FloatingsCount => floatingQueue.Count;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            FillQueue();
        }

        public void ShowDamage(float damage, Transform location)
        {
            var sb = new StringBuilder();
            sb.Append("<color=red><size=70%>-");
            // Rounded to one decimal, so 12.34 damage shows as "-12.3".
            sb.Append(Math.Round(damage, 1));
            DisplayText(sb.ToString(), location);
        }
        
        public void ShowAddMoney(ulong money, Transform location)
        {
            var sb = new StringBuilder();
            sb.Append("+");
            sb.Append(money);
            sb.Append("<size=70%><sprite=\"textIcons\" name=\"coin\">");
            DisplayText(sb.ToString(), location);
        }
        
        private void DisplayText(string text, Transform location)
        {
            // An empty pool, such as one with a saved size of 0, shows nothing.
            if (floatingQueue.Count == 0) return;
            
            var floatingText = floatingQueue.Dequeue();
            floatingText.gameObject.SetActive(true);

            // Labels live in screen space, so the world position is converted through the main
            // camera.
            var screenPos = Camera.main.WorldToScreenPoint(location.position);
            floatingText.transform.position = screenPos;
            floatingText.DisplayText(text);
            
            floatingQueue.Enqueue(floatingText);
        }

        public void FillQueue()
        {
            var count = PlayerPrefs.GetInt(Consts.Settings_FloatingsCount, GameConfig.DefaultFloatingTextsPool);
            // The pool is rebuilt only when the saved size differs. Going from 10 to 15 destroys
            // all 10 labels and creates 15 hidden ones.
            if (count == floatingQueue.Count) return;
            
            ClearEffectsPool();
            for (var i = 0; i < count; i++)
            {
                var floatingText = Instantiate(floatingTextPrefab, floatingSpace.transform, false);
                floatingText.gameObject.SetActive(false);
                floatingQueue.Enqueue(floatingText);
            }
        }

        private void ClearEffectsPool()
        {
            while(floatingQueue.Count > 0) Destroy(floatingQueue.Dequeue().gameObject);
            floatingQueue.Clear();
        }
    }
}
