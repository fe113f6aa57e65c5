/*
 * Builds and updates the zombie achievements grid. Start gathers normal zombies and bosses from
 * ZombieController, orders them by starting day and creates one ZombiePanel per zombie, using a
 * separate prefab for bosses. Display marks each row discovered from PlayerState.DefeatedCats and
 * hides rows far beyond the player's progress. Clicks are forwarded to AchievmentsPanel.
 */
using HamsterZombies.Scriptables;
using HamsterZombies.Zombies;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace HamsterZombies.UI.Panels
{
    public class BeatenZombiesPanel : IntervalDisplay
    {
        [SerializeField]
        private ZombiePanel zombiePanel;

        [SerializeField]
        private ZombiePanel bossPanel;

        [SerializeField]
        private RectTransform zombieListPanel;

        [SerializeField]
        private ZombieController zombieController;

        public AchievmentsPanel AchievmentsPanel { get; set; }

        private List<ZombiePanel> zombiePanels = new List<ZombiePanel>();

        private void Start()
        {
            List<ZombieObject> objects = new List<ZombieObject>();
            objects.AddRange(zombieController.ZombieObjects);
            objects.AddRange(zombieController.ZombieBosses);

            // OrderBy is a stable sort, so normal zombies stay ahead of bosses that share their
            // starting day.
            var sorted = objects.OrderBy(z => z.startingDay).ToList();

            for (int i = 0; i < sorted.Count; i++)
            {
                ZombieObject zombie = sorted[i];
                ZombiePanel panel;

                if (zombie.isBoss)
                {
                    panel = Instantiate(bossPanel, zombieListPanel.transform);
                }
                else
                {
                    panel = Instantiate(zombiePanel, zombieListPanel.transform);
                }

                panel.AssignedZombie = zombie;
                panel.BeatenZombiesPanel = this;
                zombiePanels.Add(panel);
            }
        }

        public override void Display()
        {
            int lastDiscoverd = 0;
            for (int i = 0; i < zombiePanels.Count; i++)
            {
                ZombiePanel zombiePanel = zombiePanels[i];
                ZombieObject zombie = zombiePanel.AssignedZombie;

                var discovered = Model.PlayerState.DefeatedCats[zombie.ZombieName];

                if (discovered) lastDiscoverd = i;

                // A row shows if its zombie is discovered or if lastDiscoverd is at least the
                // previous index. With discoveries at 0 and 2, row 3 shows because 2 is at least
                // 2, and row 4 is hidden because 2 is below 3. With nothing discovered, rows 0 and
                // 1 show.
                var showInList = (discovered
                                  || !discovered
                                      && lastDiscoverd >= i - 1);

                zombiePanel.RefreshPanel(discovered, showInList);
            }
        }

        public void ShowZombieInfo(ZombieObject zombie)
        {
            AchievmentsPanel.ShowZombieInfo(zombie);
        }

        /// <summary>
        /// Turns off every row's glow. ZombiePanel lights the clicked row again right after calling
        /// this.
        /// </summary>
        public void DeselectAllZombies()
        {
            foreach (var panel in zombiePanels)
            {
                panel.glow.gameObject.SetActive(false);
            }
        }
    }
}
