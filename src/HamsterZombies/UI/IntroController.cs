/*
 * Runs the animated tutorial intro. StartIntro hides the info panel, covers the bottom and plays
 * "Intro1". The next button starts a tutorial level and moves to "Intro2", while PlayIntro3 and
 * PlayIntro4 are public steps for callers. Both the done and the skip button end in ExitIntro,
 * which resets progress, hands over to a normal level and disables this object.
 */
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class IntroController : MonoBehaviour
    {
        [SerializeField]
        private Button intro1Next = default;
        
        [SerializeField]
        private Button intro4DoneButton = default;
        
        [SerializeField]
        private RectTransform infoPanel = default;
        
        [SerializeField]
        private RectTransform hideBottom = default;
        
        [SerializeField]
        private Button skipButton = default;
        
        private Animator animator;

        void Start()
        {
            animator = GetComponent<Animator>();
            
            intro1Next.onClick.AddListener(PlayIntro2);
            intro4DoneButton.onClick.AddListener(ExitIntro);
            skipButton.onClick.AddListener(ExitIntro);
        }

        public void StartIntro()
        {
            infoPanel.gameObject.SetActive(false);
            hideBottom.gameObject.SetActive(true);
            skipButton.gameObject.SetActive(true);
            animator.Play("Intro1");
        }

        public void PlayIntro3()
        {
            animator.Play("Intro3");
        }

        public void PlayIntro4()
        {
            animator.Play("Intro4");
        }
        
        private void PlayIntro2()
        {
            Player.Instance.StartLevel(true);
            animator.Play("Intro2");
        }

        /// <summary>
        /// Resets the run to day 1, level 1 and no money, with only the manual weapon at level 1.
        /// It then calls InvalidateWeapons on the automatic weapon manager after the levels change.
        /// Clearing DisplayIntro also lets AdsOfferController's cooldown start counting.
        /// </summary>
        private void ExitIntro()
        {
            infoPanel.gameObject.SetActive(true);
            hideBottom.gameObject.SetActive(false);
            skipButton.gameObject.SetActive(false);
            
            PlayerState.GameState.Day = 1;
            PlayerState.GameState.Level = 1;
            PlayerState.GameState.Money = 0;
            
            PlayerState.GameState.Weapons[WeaponType.Manual].weaponLevel = 1;
            PlayerState.GameState.Weapons[WeaponType.Mortar].weaponLevel = 0;
            PlayerState.GameState.Weapons[WeaponType.Shotgun].weaponLevel = 0;
            
            Player.Instance.AutomaticWeaponManager.InvalidateWeapons();
            PlayerState.DisplayIntro = false;
            
            Player.Instance.FinishTutorialLevel();
            Player.Instance.StartLevel();
            
            HintsController.Instance.ShowUpgradeHint();

            gameObject.SetActive(false);
        }
    }
}
