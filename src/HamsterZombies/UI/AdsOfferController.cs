/*
 * Decides when to offer a rewarded ad and which bonus it pays. On each SlowDisplay tick,
 * CheckForAds counts adsCooldown down by one and pauses while the intro or the ad dialog is
 * showing. At zero, once the "rewardedVideo" placement is ready, it plays the button's reveal
 * animation. Tapping the button picks one of four bonuses at random, hands it to
 * AdsDialogController and restarts the cooldown.
 */
using HamsterZombies.Model;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class AdsOfferController : IntervalDisplay
    {
        [SerializeField]
        private float adsCooldown = GameConfig.AdsDelay;

        public AdsDialogController dialogController;
        public Button adsButton;

        public Animator adsButtonAnimator;

        public Sprite moneyDialog;

        public Sprite damageDialog;

        public Sprite jewelsDialog;

        public Sprite fireSpeedDialog;
        
        public float AdsCooldown => adsCooldown;
        
        void Start()
        {
            adsButton.onClick.AddListener(DisplayAdProposalAction);
        }

        public override void SlowDisplay()
        {
            base.SlowDisplay();
            
            CheckForAds();
        }

        private void DisplayAdProposalAction()
        {
            // Random.Range with ints excludes the top value, so shown is 0–99. Values 0–29 give
            // damage, 30–59 money, 60–79 fire speed and 80–99 jewels, which makes 30/30/20/20
            // percent.
            var shown = Random.Range(0, 100);

            if (shown < 30) //30
            {
                dialogController.ShowAdsDialog("<size=80%>Short ad for:\n<size=110%><b>150% Damage!</b></size>\nFor <b>15min</b>", () =>
                {
                    PlayerState.RewardDamageAdBonus();
                }, damageDialog, "More Damage!");
            }
            else if (shown < 60) //30
            {
                dialogController.ShowAdsDialog("<size=80%>Short ad for:\n<size=120%><b>Money x2</b></size>\nFor <b>15min</b>", () =>
                {
                    PlayerState.RewardMoneyAdBonus();
                }, moneyDialog, "More Money!");
            }
            else if (shown < 80) //20
            {
                dialogController.ShowAdsDialog("<size=80%>Short ad for:\n<size=120%><b>Fire Speed x2</b></size>\nFor <b>15min</b>", () =>
                {
                    PlayerState.RewardAtkSpeedBonus();
                }, fireSpeedDialog, "Shoot Faster!");
            }
            else //20
            {
                // Rolled once before the dialog opens, so the captured value is both the amount
                // shown and the amount rewarded: 5 to 9 jewels.
                var jewelReward = Random.Range(5, 10);
                dialogController.ShowAdsDialog("<size=80%>Short ad for:" +
                                               $"<size=110%><b>+{jewelReward} Jewels!</b></size>",
                    () =>
                    {
                        PlayerState.RewardJewelAdBonus(jewelReward);
                    }, jewelsDialog, "Sweet Jewels!");
            }
            
            adsButtonAnimator.Play("Idle");
            // The watched cooldown starts as soon as an offer is opened, whether or not the ad is
            // then played.
            adsCooldown = GameConfig.AdWatchedCooldown;
        }

        private void CheckForAds()
        {
            if (PlayerState.DisplayIntro) return;
            if (dialogController.AdsDialogVisible) return;
            
            // Example: with adsCooldown at 3, three calls bring it to 0 and the fourth call shows
            // the button.
            if (adsCooldown > 0)
            {
                adsCooldown--;
                return;
            }

            // If no ad is ready, the cooldown stays at 0, so this check repeats on every later
            // tick until an ad is ready.
            if (!Advertisement.IsReady("rewardedVideo")) return;
            
            adsButtonAnimator.Play("ShowAdButton");
            adsCooldown = GameConfig.AdNotWatchedCooldown;
        }
    }
}
