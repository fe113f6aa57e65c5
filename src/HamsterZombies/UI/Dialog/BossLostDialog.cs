/*
 * Dialog that offers a retry, paid either with jewels or with a rewarded video ad. ShowDialog
 * stores an accept callback and a deny callback, then shows the dialog. Each close plays Hide and
 * invokes one of them: accept after paying jewels, finishing an ad, or when ads are off; deny on
 * the close button or on a skipped or failed ad.
 */
using HamsterZombies.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace HamsterZombies.UI.Dialog
{
    public class BossLostDialog : IntervalDisplay
    {
        [SerializeField]
        private Button closeButton;
        [SerializeField]
        private Button jewelsButton;
        [SerializeField]
        private Button adsButton;

        private Animator animator;
        private System.Action tryAgainAccepted;
        private System.Action tryAgainDenied;

        /// <summary>
        /// Retry price in jewels. The jewels button is enabled only when PlayerState.Jewels is at
        /// least this, so 30 jewels enable it and 29 do not.
        /// </summary>
        private int jewelsCost = 30;

        private void Start()
        {
            animator = GetComponent<Animator>();
            closeButton.onClick.AddListener(CloseDenied);
            jewelsButton.onClick.AddListener(UserJewelsAction);
            adsButton.onClick.AddListener(WatchAdAction);
        }

        public override void Display()
        {
            base.Display();
        }

        /// <summary>
        /// Both callbacks must be set here before any button is pressed, because the close paths
        /// invoke them directly.
        /// </summary>
        public void ShowDialog(System.Action tryAgainAccepted, System.Action tryAgainDenied)
        {
            this.tryAgainAccepted = tryAgainAccepted;
            this.tryAgainDenied = tryAgainDenied;
            RefreshOfferButtons();
            animator.Play("Show");
        }

        private void RefreshOfferButtons()
        {
            adsButton.interactable = Advertisement.IsReady("rewardedVideo");
            jewelsButton.interactable = Model.PlayerState.Jewels >= jewelsCost;
        }

        private void WatchAdAction()
        {
            // With ShowAds false the retry is granted at once. With ads on but the rewarded video
            // not ready, the press does nothing.
            if (Model.PlayerState.ShowAds)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    var options = new ShowOptions { resultCallback = HandleShowResult };
                    Advertisement.Show("rewardedVideo", options);
                }
            }
            else
            {
                CloseAccepted();
            }

        }

        private void HandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    Debug.Log("The ad was successfully shown.");
                    CloseAccepted();
                    break;
                case ShowResult.Skipped:
                    Debug.Log("The ad was skipped before reaching the end.");
                    CloseDenied();
                    break;
                case ShowResult.Failed:
                    Debug.LogError("The ad failed to be shown.");
                    CloseDenied();
                    break;
            }
        }

        private void UserJewelsAction()
        {
            // If CalculateJewelsBuy returns false, the dialog stays open.
            if (Model.PlayerState.CalculateJewelsBuy(jewelsCost))
            {
                CloseAccepted();
            }
        }

        private void CloseAccepted()
        {
            animator.Play("Hide");
            tryAgainAccepted.Invoke();
        }

        private void CloseDenied()
        {
            animator.Play("Hide");
            tryAgainDenied.Invoke();
        }
    }
}
