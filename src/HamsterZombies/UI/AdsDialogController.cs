/*
 * Shows a reward-for-ad dialog and delivers its bonus. Callers pass ShowAdsDialog a text, a
 * callback and optional art, and the callback is kept in bonusAction until the bonus button is
 * pressed. GetBonusAction then either plays a rewarded video, whose result reaches
 * HandleShowResult, or runs the callback at once when PlayerState.ShowAds is off. Showing and
 * hiding go through the Animator's "Show" and "Hide" states, so Start must have run before
 * ShowAdsDialog is called.
 */
using HamsterZombies.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class AdsDialogController : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI adsBonusInfo;
        
        [SerializeField]
        private TextMeshProUGUI adsButttonText;
        
        [SerializeField]
        private Button closeButton;

        [SerializeField]
        private Button getBonusButton;

        [SerializeField]
        private Image tvImage;
        
        public RectTransform adsDialog;

        private Animator animator;

        /// <summary>
        /// Reward callback from the latest ShowAdsDialog call. Each new call replaces it, so only
        /// the last offer pays out.
        /// </summary>
        private System.Action bonusAction;

        void Start()
        {
            animator = GetComponent<Animator>();
            
            closeButton.onClick.AddListener(() => { HideAdsDialog(); });
            getBonusButton.onClick.AddListener(GetBonusAction);
        }

        public bool AdsDialogVisible => adsDialog.gameObject.activeInHierarchy;

        public void ShowAdsDialog(string description, System.Action bonusAction, Sprite tvSprite = null, string buttonDesc = "Get Bonus!")
        {
            // A null sprite leaves the TV image with whatever sprite an earlier call gave it.
            if (tvSprite != null)
            {
                tvImage.sprite = tvSprite;
            }
            
            adsBonusInfo.text = description;
            adsButttonText.text = buttonDesc;
            this.bonusAction = bonusAction;
            animator.Play("Show");
        }

        public void HideAdsDialog()
        {
            animator.Play("Hide");
        }

        private void GetBonusAction()
        {
            if (PlayerState.ShowAds)
            {
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                bonusAction.Invoke();
            }
            
            // The dialog hides at once in both branches. With ads on, this happens before the ad
            // result arrives.
            HideAdsDialog();
        }
        
        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                // Only a finished ad pays the bonus. Skipped or failed ads are just logged.
                case ShowResult.Finished: 
                    Debug.Log("The ad was successfully shown.");
                    bonusAction.Invoke();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }
        }
    }
}
