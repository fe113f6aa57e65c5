/*
 * Runs the settings screen, keeping PlayerPrefs, live game state and the controls in step. Music
 * volume goes to AudioListener and the vibration flag to its own key. The manual position sliders
 * go to TouchScript's static offsets, and each of these is saved the moment it changes. Effect
 * pool sizes are only staged while their sliders move; they are saved and pushed to the effect
 * controllers when the save button is pressed. Start wires the listeners once, and OnEnable
 * reloads stored values each time the screen opens.
 */
using HamsterZombies.Common;
using HamsterZombies.Zombies.Effects;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace HamsterZombies.UI
{
    public class SettingsController : MonoBehaviour
    {
        [SerializeField] private Button closeButton;

        [SerializeField] private Slider musicSlider;
        [SerializeField] private Button muteMusic;

        [SerializeField] private Image vibrationOn;
        [SerializeField] private Image vibrationOff;

        [SerializeField] private Slider horizontalSlider;
        [SerializeField] private Slider verticalSlider;

        [SerializeField] private Slider hitEffectsSlider;
        [SerializeField] private Text maxHitEffects;
        [SerializeField] private Slider floatingTextSlider;
        [SerializeField] private Text maxFloatingEffects;
        [SerializeField] private Button saveEffectsChanges;

        [SerializeField] private RectTransform paymentsLabel;
        [SerializeField] private RectTransform restorePaymentsSlot;
        [SerializeField] private Button restorePaymentsButton;

        [SerializeField] private Button openFacebook;
        [SerializeField] private Button openInstagram;
        [SerializeField] private Button openYoutube;

        private int desiredEffectsCount;
        private int desiredFloatingsCount;

        /// <summary>
        /// Unity runs OnEnable before Start on first activation, so that first load sets slider
        /// values before any listener is attached and writes nothing back.
        /// </summary>
        void Start()
        {
            // Closing only deactivates the object; reopening runs OnEnable again and reloads every
            // value.
            closeButton.onClick.AddListener(() => gameObject.SetActive(false));

            musicSlider.onValueChanged.AddListener(MusicVolumeChanged);
            muteMusic.onClick.AddListener(Mute);

            SetUpVibrations();

            horizontalSlider.onValueChanged.AddListener(HorizontalValueChanged);
            verticalSlider.onValueChanged.AddListener(VerticalValueChanged);

            hitEffectsSlider.onValueChanged.AddListener(HitEffectsChanged);
            hitEffectsSlider.minValue = 0;
            hitEffectsSlider.maxValue = GameConfig.DefaultBloodPool;

            floatingTextSlider.onValueChanged.AddListener(FloatingEffectsChanged);
            floatingTextSlider.minValue = 0;
            floatingTextSlider.maxValue = GameConfig.DefaultFloatingTextsPool;

            // The payments label and restore slot appear only on the iPhone player, and
            // RestoreAction checks the platform again on its own.
            paymentsLabel.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
            restorePaymentsSlot.gameObject.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
            restorePaymentsButton.onClick.AddListener(RestoreAction);

            maxHitEffects.text = GameConfig.DefaultBloodPool.ToString();
            maxFloatingEffects.text = GameConfig.DefaultFloatingTextsPool.ToString();

            openFacebook.onClick.AddListener(OpenFacebook);
            openInstagram.onClick.AddListener(OpenInstagram);
            openYoutube.onClick.AddListener(OpenYoutube);

            saveEffectsChanges.onClick.AddListener(SaveEffectsSettings);

            // This runs again after the effect sliders get their ranges, because a Slider clamps
            // its value to its range and the counts set in the first OnEnable could have been
            // clipped.
            FillEffectControllersValues();
        }

        private void OnEnable()
        {
            var volume = PlayerPrefs.GetFloat(Consts.Settings_Volume_Music, 1);

            musicSlider.value = volume;

            // A stored volume of 0 also switches the mute button to its mute icon.
            if (volume == 0)
            {
                Mute();
            }

            // Falls back to GameConfig's base positions when nothing has been saved.
            horizontalSlider.value = PlayerPrefs.GetFloat(Consts.Settings_Horizontal_Manual, GameConfig.Base_ManualXPos);

            verticalSlider.value = PlayerPrefs.GetFloat(Consts.Settings_Vertical_Manual, GameConfig.Base_ManualYPos);

            FillEffectControllersValues();
        }

        private void HorizontalValueChanged(float amount)
        {
            // Each slider move is saved and applied to TouchScript at once, with no confirm step.
            PlayerPrefs.SetFloat(Consts.Settings_Horizontal_Manual, amount);
            TouchScript.XIncrease = amount;
        }

        private void VerticalValueChanged(float amount)
        {
            PlayerPrefs.SetFloat(Consts.Settings_Vertical_Manual, amount);
            TouchScript.YIncrease = amount;
        }

        private void MusicVolumeChanged(float amount)
        {
            // This compares against the listener's old volume, which is updated only at the end.
            // Moving from 0 to 0.3 swaps in the unmute icon, moving from 0.3 to 0.5 loads no
            // sprite, and moving to 0 mutes.
            if (AudioListener.volume == 0 && amount != 0)
            {
                muteMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Settings/unmute");
            }
            else if (amount == 0)
            {
                // Mute sets the slider to 0, which it already holds, so no new change event is
                // raised and this does not recurse.
                Mute();
            }

            PlayerPrefs.SetFloat(Consts.Settings_Volume_Music, amount);
            AudioListener.volume = amount;
        }

        /// <summary>
        /// Flips the stored flag. A missing key reads as 1, as in VibrationsManager; any other value
        /// than 1 turns vibrations on.
        /// </summary>
        public void VibrationValueChanged()
        {
            if (PlayerPrefs.GetInt(Consts.Settings_Vibrations, 1) == 1)
            {
                VibrationsOff();
            }
            else
            {
                VibrationsOn();
            }
        }

        private void SetUpVibrations()
        {
            // A missing key reads as 1, as in VibrationsManager, so vibrations start displayed as on.
            if (PlayerPrefs.GetInt(Consts.Settings_Vibrations, 1) > 0)
            {
                DisplayVibrationToggle(true);
            }
            else
            {
                DisplayVibrationToggle(false);
            }
        }

        private void VibrationsOn()
        {
            PlayerPrefs.SetInt(Consts.Settings_Vibrations, 1);
            DisplayVibrationToggle(true);
        }

        private void VibrationsOff()
        {
            PlayerPrefs.SetInt(Consts.Settings_Vibrations, 0);
            DisplayVibrationToggle(false);
        }

        private void DisplayVibrationToggle(bool isOn)
        {
            vibrationOn.gameObject.SetActive(isOn);
            vibrationOff.gameObject.SetActive(!isOn);
        }

        private void HitEffectsChanged(float amount)
        {
            // The value is only staged, and the cast drops any fraction, so 12.7 becomes 12.
            // Nothing is saved until SaveEffectsSettings.
            desiredEffectsCount = (int)amount;
        }

        private void FloatingEffectsChanged(float amount)
        {
            desiredFloatingsCount = (int)amount;
        }

        private void SaveEffectsSettings()
        {
            PlayerPrefs.SetInt(Consts.Settings_BloodCount, desiredEffectsCount);
            PlayerPrefs.SetInt(Consts.Settings_FloatingsCount, desiredFloatingsCount);

            // Both counts are saved before either controller runs FillQueue.
            FindObjectOfType<BloodEffectsController>().FillQueue();
            FindObjectOfType<FloatingTextsController>().FillQueue();
        }

        private void RestoreAction()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Restores earlier purchases through Unity IAP's IAppleExtensions;
                // RestorationFinished only logs the outcome.
                Player.Instance.InAppPurchaseManager.ExtensionProvider.GetExtension<IAppleExtensions>()
                    .RestoreTransactions(RestorationFinished);
            }
        }

        private void RestorationFinished(bool success)
        {
            Debug.Log("Restoration success : " + success);
        }

        /// <summary>
        /// Sets the slider, stored value, listener volume and icon to muted together, whichever
        /// path calls it.
        /// </summary>
        private void Mute()
        {
            musicSlider.value = 0;
            PlayerPrefs.SetFloat(Consts.Settings_Volume_Music, 0);
            AudioListener.volume = 0;
            muteMusic.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/UI/Settings/mute");
        }

        private void OpenFacebook()
        {
            // Hands a fixed social page address to Application.OpenURL; the two methods below do
            // the same for other services.
            Application.OpenURL("https://www.facebook.com/ExampleStudio/");
        }

        private void OpenInstagram()
        {
            Application.OpenURL("https://www.instagram.com/example_studio/");
        }

        private void OpenYoutube()
        {
            Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID");
        }

        private void FillEffectControllersValues()
        {
            // Uses the live controller's current count first, then the saved preference, then the
            // config default. In a scene with no BloodEffectsController and nothing saved, the
            // slider shows DefaultBloodPool.
            var bloodController = FindObjectOfType<BloodEffectsController>();
            desiredEffectsCount = bloodController != null
                ? bloodController.BloodsCount
                : PlayerPrefs.GetInt(Consts.Settings_BloodCount, GameConfig.DefaultBloodPool);

            hitEffectsSlider.value = desiredEffectsCount;

            var floatingController = FindObjectOfType<FloatingTextsController>();
            desiredFloatingsCount = floatingController != null
                ? floatingController.FloatingsCount
                : PlayerPrefs.GetInt(Consts.Settings_FloatingsCount, GameConfig.DefaultFloatingTextsPool);

            floatingTextSlider.value = desiredFloatingsCount;
        }
    }
}
