/*
 * Runs the time travel panel. OnEnable shows the reward bonuses and whether travel is open yet.
 * The reset button opens a confirmation dialog, and confirming calls Player.GoBackInTime and
 * triggers the "reset" animation. OnAnimationEnd then shows the final dialog with the rewards, and
 * claiming closes it, triggers "exitTravel" and hides the panel.
 */
using HamsterZombies.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class TimeTravelPanelController : MonoBehaviour
    {
        public Text damageBonus;
        public Text jewelBonus;
        public TextMeshProUGUI reachInformation;
        public RectTransform availableTimeTravel;
        public RectTransform unavailableTimeTravel;
        public Button resetButton;
        public Button ConfirmationButton;

        public Animator animator;
        public RectTransform confirmationDialog;
        public RectTransform finalDialog;
        public Text jewelReward;
        public Text damageReward;
        public Button claimButton;

        private float currentJewelReward;
        private float currendDamageReward;
        // Start is called before the first frame update
        void Start()
        {
            resetButton.onClick.AddListener(Confirmation);
            ConfirmationButton.onClick.AddListener(ResetAction);
            claimButton.onClick.AddListener(CloseResetScreen);
        }

        private void OnEnable()
        {
            // Rewards are captured when the panel opens, before GoBackInTime runs, and
            // OnAnimationEnd shows these captured values.
            currendDamageReward = PlayerState.CurrentResetDamageReward;
            currentJewelReward = PlayerState.CurrentResetJewelReward;
            // The damage reward is a fraction shown as a percentage, so 0.25 reads "+25%"; the
            // jewel reward is shown as is.
            damageBonus.text = $"+{currendDamageReward * 100}%";
            jewelBonus.text = $"+{currentJewelReward}";
            reachInformation.text = $"Reach <b><size=140%>day{PlayerState.NextTimeTravelDay}</size></b> to gain huge weaponry advantage";
           
            // Travel opens once the current day reaches the target: day 30 against a
            // NextTimeTravelDay of 30 shows the available view.
            bool available = PlayerState.GameState.Day >= PlayerState.NextTimeTravelDay;

            availableTimeTravel.gameObject.SetActive(available);
            unavailableTimeTravel.gameObject.SetActive(!available);
        }

        public void OnAnimationEnd()
        { 
            finalDialog.gameObject.SetActive(true);
            damageReward.text = $"+{currendDamageReward * 100}%";
            jewelReward.text = $"+{currentJewelReward}";
        }
        
        private void Confirmation()
        {
            confirmationDialog.gameObject.SetActive(true);
        }

        private void ResetAction()
        {
            confirmationDialog.gameObject.SetActive(false);
            Player.Instance.GoBackInTime();
            // The confirmation dialog is hidden before the trigger, so only the animation shows
            // until OnAnimationEnd opens the final dialog.
            animator.SetTrigger("reset");
        }
        
        private void CloseResetScreen()
        {
            finalDialog.gameObject.SetActive(false);
            animator.SetTrigger("exitTravel");
            gameObject.SetActive(false);
        }
    }
}
