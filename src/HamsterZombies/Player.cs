/*
 * Player is the scene's single game driver for a tower-defence style loop in which zombies attack
 * a hamster fortress. Its Start coroutine initialises purchases, the shooter and the manual-weapon
 * upgrades on separate frames, loads saved state, serves idle (AFK) time, starts the first level
 * and then runs TimeLoop for the rest of the session. Most state lives in the static
 * PlayerState.GameState, which every method reads and writes. A level starts through StartLevel,
 * which may run a DelayedStart countdown, and then StartLevelImmediately. LevelWon or LevelLost
 * either moves play on or rewinds it, and custom challenges end in ExitChallenge instead. Pausing
 * the app saves, and resuming reloads and pays out the time spent away.
 */
namespace HamsterZombies
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using HamsterZombies.Common;
    using HamsterZombies.Hamsters;
    using HamsterZombies.Model;
    using HamsterZombies.Model.Modes;
    using HamsterZombies.Purchases;
    using HamsterZombies.Scriptables;
    using HamsterZombies.UI;
    using HamsterZombies.UI.Dialog;
    using HamsterZombies.UI.Popups;
    using HamsterZombies.Utils;
    using HamsterZombies.Weapons.Manuals;
    using HamsterZombies.Zombies;

    using TMPro;

    using UnityEngine;

    using Weapons;

    public class Player : MonoBehaviour
    {
        /// <summary>
        /// Scene references set in the inspector; Start, Update and the level methods use them
        /// without null checks.
        /// </summary>
        [SerializeField] private ResultPanel resultPanel;
        [SerializeField] private HamsterFortress hamsterFortress;
        [SerializeField] private InfoPanelController _InfoPanel;
        [SerializeField] private ZombieController zombieController;
        [SerializeField] private LoadingCanvas _LoadingScreen;
        [SerializeField] private CanvasGroup delayedStartCanvas;
        [SerializeField] private TextMeshProUGUI delayedStartCount;
        [SerializeField] private DayIndicator dayIndicator;
        [SerializeField] private LevelTextIndicator levelTextIndicator;
        [SerializeField] private IntroController introController;
        [SerializeField] private RewindController rewindController;
        [SerializeField] private IdleIncomeDialog idleIncomeDialog;
        [SerializeField] private PanelPicker panelPicker;
        [SerializeField] private HamsterSuitsController hamsterSuitsController;
        [SerializeField] private BossLostDialog bossLostDialog;
        [SerializeField] private NukeConfirmation nukeConfirmation;
        [SerializeField] private ShooterController shooterController;
        [SerializeField] private ManualWeaponsUpgradesController manualsController;
        [SerializeField] private AutomaticWeaponManager automaticWeaponManager;
        [SerializeField] private ManualWeaponManager manualWeaponManager;
        [SerializeField] private Animator cameraAnimator;
        [SerializeField] private LevelRewardController lvlRewardController;

        /// <summary>
        /// Set to true by every StartLevel call and to false by LevelLost; hidden from the
        /// inspector but public to other scripts.
        /// </summary>
        [HideInInspector]
        public bool Alive;

        // Set once Start has loaded the game and served the idle time; the engine's resume right
        // after Awake comes before that and serves nothing.
        private bool gameStarted;

        /// <summary>
        /// Assigned in Awake; TouchScript reads ManualWeaponManager through it.
        /// </summary>
        public static Player Instance { get; private set; }

        public bool LevelInProgress => zombieController.LevelInProgress;

        public float LevelProgress => zombieController.KillProgress;

        public PurchasesManager InAppPurchaseManager { get; private set; }
        public HamsterSuitsController SuitsController => hamsterSuitsController;

        public AutomaticWeaponManager AutomaticWeaponManager => automaticWeaponManager;

        public ManualWeaponManager ManualWeaponManager => manualWeaponManager;

        public NukeConfirmation GetNukeConfirmation => nukeConfirmation;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The yields spread initialisation over several frames. StartGame comes before StartLevel
        /// because it instantiates weapons and may move Day and Level through idle progress.
        /// </summary>
        private IEnumerator Start()
        {
            InAppPurchaseManager = new PurchasesManager(ProductsDetails.Products);
            shooterController.Initialize();

            yield return null;
            manualsController.Initialize();

            yield return null;
            StartGame();
            gameStarted = true;
            StartLevel();
            yield return null;

            // Started last, and it ticks bonuses and challenge timers for as long as the coroutine
            // lives.
            StartCoroutine(TimeLoop());
        }

        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled Player stops adding achievement
            // jewels.
            GameGrind.AchievementEvents.OnAchievmentRewardGrant += AchievementEvents_OnAchievementRewardGrant;
        }

        private void OnDisable()
        {
            GameGrind.AchievementEvents.OnAchievmentRewardGrant -= AchievementEvents_OnAchievementRewardGrant;
        }

        public void OnApplicationPause(bool isPaused)
        {
            HandleApplicationPause(isPaused);
        }

        private void StartGame()
        {
            LoadGame();

            // The intro forces a late state (day 21, level 20, Manual, Mortar and Shotgun at level
            // 1) and activates both field weapons before instantiation; idle time is not served on
            // this path.
            if (PlayerState.DisplayIntro)
            {
                introController.StartIntro();
                PlayerState.GameState.Day = 21;
                PlayerState.GameState.Level = 20;

                PlayerState.GameState.Weapons[ WeaponType.Manual ].weaponLevel = 1;
                PlayerState.GameState.Weapons[ WeaponType.Mortar ].weaponLevel = 1;
                PlayerState.GameState.Weapons[ WeaponType.Shotgun ].weaponLevel = 1;

                this.AutomaticWeaponManager.FieldAutomaticWeapons[ WeaponType.Mortar ].gameObject.SetActive(true);
                this.AutomaticWeaponManager.FieldAutomaticWeapons[ WeaponType.Shotgun ].gameObject.SetActive(true);
                this.AutomaticWeaponManager.InstatiateWeapons();
            }
            else
            {
                ServePlayerAFK();
            }
        }

        private void StartSpecificGame(string modeData)
        {
            Debug.Log("Params : " + modeData);
            GameModeModel mode = JsonUtility.FromJson<GameModeModel>(modeData);
        }

        private void OnApplicationQuit()
        {
            // Rewards are collected before the save so that they are written with it.
            CheckRewards();

            SaveGame();
        }

        private void Update()
        {
            // Time.deltaTime is scaled, so while ExitChallenge holds timeScale at 0, weapons stop
            // ticking and PlayTime stops growing.
            this.AutomaticWeaponManager.FieldAutomaticWeapons?.ForEachNotNull(w =>
            {
                if (w.gameObject.activeInHierarchy)
                {
                    w.TimePassed(Time.deltaTime);
                }
            });

            PlayerState.GameState.PlayTime += Time.deltaTime;
        }

        /// <summary>
        /// Also reachable publicly. Going to pause cancels any grid placement in progress, collects
        /// rewards and saves; coming back reloads and serves idle time, but only once Start has
        /// finished.
        /// </summary>
        public void HandleApplicationPause(bool isPaused)
        {
            if (!Application.isPlaying)
            {
                return;
            }

            if (isPaused)
            {
                if (this.ManualWeaponManager.GridPlacemantMode)
                {
                    this.ManualWeaponManager.CancelManualWeaponPlacement();
                }

                CheckRewards();
                SaveGame();
            }
            else if (gameStarted)
            {
                LoadGame();
                ServePlayerAFK();
            }
        }

        private void CheckRewards()
        {
            lvlRewardController.bossPanel.GetRegularReward();
        }

        /// <summary>
        /// Picks how a level begins. A custom game with PrepTime above 0 counts that time down
        /// first. Level 1 of any day waits 5 seconds, restocks manual weapons and advances the boss
        /// timer. The last level of a boss day (Level equals Day and DaysToNextBoss is 0) shows the
        /// boss ad before starting at once. A non-default GameState is assumed to be a
        /// CustomGameState here. PrepTime is drained by CheckGameTime, so once it reaches 0 later
        /// levels skip the countdown.
        /// </summary>
        public void StartLevel(bool forceStart = false)
        {
            this.Alive = true;
            if (!PlayerState.GameState.DefaultGame)
            {
                CustomGameState customGame = PlayerState.GameState as CustomGameState;
                if (customGame.PrepTime > 0)
                {
                    StartCoroutine(DelayedStart(customGame.PrepTime, forceStart));
                    return;
                }
            }

            if (PlayerState.GameState.Level == 1)
            {
                this.StartCoroutine(this.DelayedStart(5f, forceStart));
                this.manualWeaponManager.RestockWeapons();
                this._InfoPanel.bossTimer.ProgressTimer();
                return;
            }

            if (PlayerState.GameState.Level == PlayerState.GameState.Day)
            {
                if (zombieController.DaysToNextBoss(PlayerState.GameState.Day) == 0)
                {
                    _InfoPanel.bossTimer.ShowBossAdd(true);
                }
            }

            this.StartLevelImmediately(forceStart);
        }

        /// <summary>
        /// Counts down in whole seconds of scaled time, so the loop runs ceil(time) times. For time
        /// 5 it shows 5, 4, 3, 2 and 1 for a second each, then hides the canvas and starts the
        /// level. For time 0 it starts at once.
        /// </summary>
        private IEnumerator DelayedStart(float time, bool forceStart)
        {
            var delay = new WaitForSeconds(1);
            float totalTime = 0;

            delayedStartCanvas.alpha = 1f;
            while (totalTime < time)
            {
                delayedStartCount.text = (time - totalTime).ToString("#");
                yield return delay;
                totalTime++;
            }

            delayedStartCanvas.alpha = 0f;
            this.StartLevelImmediately(forceStart);
        }

        /// <summary>
        /// Custom modes index their zombie list from zero, so Level 1 uses entry 0. Default games
        /// return early while the intro is shown unless forceStart is set. Otherwise they show the
        /// day banner on level 1, or else the level text flagged for a boss day.
        /// </summary>
        private void StartLevelImmediately(bool forceStart = false)
        {
            if (PlayerState.GameState is CustomGameState customGameState)
            {
                zombieController.StartCustomLevel(PlayerState.GameState.Level - 1, customGameState.CurrentGameMode.Zombies);
                this.AutomaticWeaponManager.StartLevelAllWeapons();
            }
            else
            {
                if (!forceStart && PlayerState.DisplayIntro)
                {
                    return;
                }

                zombieController.StartLevel(PlayerState.GameState.Day, PlayerState.GameState.Level);
                this.AutomaticWeaponManager.StartLevelAllWeapons();
                int daysToBoss = zombieController.DaysToNextBoss(PlayerState.GameState.Day);

                if (PlayerState.GameState.Level == 1)
                {
                    dayIndicator.ShowDay(PlayerState.GameState.Day, daysToBoss);
                }
                else
                {
                    levelTextIndicator.DisplayLevel(PlayerState.GameState.Day, PlayerState.GameState.Level, daysToBoss == 0);
                }
            }
        }

        /// <summary>
        /// Each day has as many levels as its number. On day 2, winning level 2 makes Level 3,
        /// which is above Day, so the game moves to day 3, level 1 with a reset fortress and a
        /// day-2 reward; otherwise the reward is for the level just won. In a custom mode with 3
        /// levels, winning level 3 makes Level 4, and 3 &lt; 3 fails, so ExitChallenge(true) runs;
        /// a failed cast gives a null comparison, which also exits.
        /// </summary>
        public void LevelWon()
        {
            Debug.Log($"Finished Day: {PlayerState.GameState.Day}, Level: {PlayerState.GameState.Level}");
            PlayerState.GameState.Level++;

            if (!PlayerState.GameState.DefaultGame)
            {
                var customGame = PlayerState.GameState as CustomGameState;
                if (PlayerState.GameState.Level - 1 < customGame?.CurrentGameMode.Zombies.ZombieLevelsData.Count)
                {
                    this.StartLevel();
                }
                else
                {
                    ExitChallenge(true);
                }

                return;
            }

            if (PlayerState.GameState.Level > PlayerState.GameState.Day)
            {
                _InfoPanel.bossTimer.ShowBossAdd(false);
                lvlRewardController.AddToDayReward(PlayerState.GameState.Day);
                PlayerState.GameState.Day++;
                PlayerState.GameState.Level = 1;
                hamsterFortress.ResetFortress();

                // Each finished day adds one to each of these journal counters.
                GameGrind.Journal.Increment("Lasting whole week", 1);
                GameGrind.Journal.Increment("Everlasting Hamster King Reign", 1);
                GameGrind.Journal.Increment("Hamster-Bastion", 1);
            }
            else
            {
                lvlRewardController.AddToLevelReward(PlayerState.GameState.Level - 1);
            }

            this.StartLevel();
        }

        /// <summary>
        /// Custom games end as a failure, and the intro moves to its next step. Losing the boss
        /// level offers a retry with a 1.2 damage bonus lasting 300, counted down by ProgressTime,
        /// or the rewind panel; any other loss goes straight to rewind. CheckGameTime also calls
        /// this when a challenge time limit runs out.
        /// </summary>
        public void LevelLost()
        {
            this.Alive = false;
            if (!PlayerState.GameState.DefaultGame)
            {
                ExitChallenge(false);
                return;
            }

            if (PlayerState.DisplayIntro)
            {
                introController.PlayIntro4();
                return;
            }

            zombieController.FinishLevel();
            if (PlayerState.GameState.Level == PlayerState.GameState.Day)
            {
                if (zombieController.DaysToNextBoss(PlayerState.GameState.Day) == 0)
                {
                    bossLostDialog.ShowDialog(
                        () =>
                        {
                            PlayerState.DamageBonuses.AddBonus(new BonusModel { remainingTime = 300, value = 1.2f });
                            this.LevelRewind();
                        },
                        rewindController.DisplayRewind);

                    return;
                }
            }

            rewindController.DisplayRewind();
        }

        public void GoToMenuScene()
        {
            this.CheckRewards();
            // Writes PlayerState directly; unlike SaveGame it does not save the journal.
            PlayerState.Save();
            Scenes.LoadAsync("MenuScene");
        }

        /// <summary>
        /// Replays the current day from level 1; LevelRewind replays the current level after
        /// resetting the fortress and clearing placed manual weapons.
        /// </summary>
        public void DayRewind()
        {
            PlayerState.GameState.Level = 1;
            LevelRewind();
        }

        public void LevelRewind()
        {
            hamsterFortress.ResetFortress();
            manualWeaponManager.RemoveAllWeaponsFromField();
            this.StartLevel();
        }

        /// <summary>
        /// Full reset: it grants the current reset jewels and damage reward, counts the reset, and
        /// returns to day 1, level 1. Manual weapons drop to level 1 and all others to 0, with no
        /// ascension. The map is rebuilt before the running level is finished and restarted.
        /// </summary>
        public void GoBackInTime()
        {
            PlayerState.Jewels += PlayerState.CurrentResetJewelReward;
            PlayerState.ResetDamageBonus += PlayerState.CurrentResetDamageReward;
            PlayerState.ResetNumber++;

            PlayerState.GameState.Day = 1;
            PlayerState.GameState.Level = 1;

            PlayerState.GameState.Weapons?.ForEachNotNull(w =>
                                                          {
                                                              w.weaponLevel = w.weaponType == WeaponType.Manual ? 1 : 0;
                                                              w.ascendLevel = 0;
                                                          });

            this.AutomaticWeaponManager.ClearMap();
            this.AutomaticWeaponManager.InstatiateWeapons();

            zombieController.FinishLevel();

            PlayerState.GameState.Level = 1;
            hamsterFortress.ResetFortress();
            this.StartLevel();

            GameGrind.Journal.Increment("So we can do that?!", 1);
            GameGrind.Journal.Increment("Hamster-Tardis?", 1);
        }

        /// <summary>
        /// Scales money by the total money bonus through float and truncates, then adds it to both
        /// totals. For example, 10 with a 1.25 bonus gives 12.5, which becomes 12. The scaled
        /// amount is returned so callers such as Zombie can show it.
        /// </summary>
        public ulong AddPlayerMoney(ulong money)
        {
            var finalMoney = (ulong)(((float)money) * PlayerState.MoneyBonuses.TotalBonus);
            PlayerState.GameState.Money += finalMoney;
            PlayerState.GameState.MoneyInCurrentPlay += finalMoney;
            return finalMoney;
        }

        /// <summary>
        /// Truncates rate times seconds: 2.5 per second over 60 seconds gives 150.
        /// </summary>
        public ulong CalculateInstantMoney(float time)
        {
            return (ulong)(PlayerState.GameState.MoneyPerSecond * time);
        }

        public void RefreshBonuses()
        {
            PlayerState.DamageBonuses.RefreshContainer();
            PlayerState.MoneyBonuses.RefreshContainer();
            PlayerState.AtkSpeedBonuses.RefreshContainer();
        }

        public void FinishTutorialLevel()
        {
            zombieController.FinishLevel();
            hamsterFortress.ResetFortress();
        }

        /// <summary>
        /// A timeScale of 0 also freezes WaitForSeconds, so TimeLoop and DelayedStart stall until
        /// RestartChallenge sets it back to 1.
        /// </summary>
        public void ExitChallenge(bool success)
        {
            Time.timeScale = 0;
            resultPanel.Show(success);
        }

        public void RestartChallenge()
        {
            // A fresh state built from CurrentChallenge, so the restart does not carry over the
            // failed run.
            PlayerState.GameState = new CustomGameState(PlayerState.CurrentChallenge);
            Time.timeScale = 1;
            SwitchScene("SampleScene");
        }

        public int GetDayToBoss(int day, out ZombieObject boss)
        {
            return zombieController.DaysToNextBoss(day, out boss);
        }

        public void SwitchScene(string sceneName)
        {
            // ShowLoadingProgress waits with WaitForEndOfFrame, which is not scaled time, so
            // loading progress still updates while timeScale is 0.
            StartCoroutine(ShowLoadingProgress(Scenes.LoadAsync(sceneName)));
        }

        public void ShakeCamera()
        {
            this.cameraAnimator.SetTrigger("CameraShakeTrigger");
        }

        public void DefeatedNewCat(ZombieObject zombie)
        {
            PlayerState.DefeatedCats[ zombie.ZombieName ] = true;
            panelPicker.CatUnlocked();
        }

        private void AchievementEvents_OnAchievementRewardGrant(GameGrind.Achievement achievement)
        {
            PlayerState.Jewels += achievement.points;
        }

        /// <summary>
        /// Only default games receive idle progress. Idle seconds are clamped to at least 0 and
        /// capped at 28800 with OrganizedIdle, else 7200. Money is the capped time × stored income
        /// per second × 0.3: 3 hours at 10 per second gives 7200 × 10 × 0.3 = 21600. It goes
        /// straight into Money, with no money bonus and no MoneyInCurrentPlay. Bonuses are
        /// advanced, levels are simulated, and the dialog appears only above 180 seconds and 100
        /// money.
        /// </summary>
        private void ServePlayerAFK()
        {
            if (!PlayerState.GameState.DefaultGame)
            {
                return;
            }

            TimeSpan timePassed = CalculateIdle(PlayerState.LastActive);
            ulong idleSeconds = (ulong)Math.Max(0, timePassed.TotalSeconds);
            float progressionAfkTime = Mathf.Min(idleSeconds, PlayerState.OrganizedIdle ? 28800 : 7200);
            ulong moneyToAdd = (ulong)(progressionAfkTime * PlayerPrefs.GetFloat(Consts.IncomePerSecondKey) * 0.3f);

            Debug.Log(
                $"Player AFK seconds : !!!{idleSeconds}!!! money: {moneyToAdd} progressionAfkTime: {progressionAfkTime} Last Active {PlayerState.LastActive}");
            ProgressTime(progressionAfkTime);

            PlayerState.GameState.Money += moneyToAdd;
            int beatenLevels = BeatenLevelsAfk(progressionAfkTime);

            if (progressionAfkTime > 180 && moneyToAdd > 100)
            {
                idleIncomeDialog.ShowIdleIncome(moneyToAdd, beatenLevels);
            }
        }

        private TimeSpan CalculateIdle(DateTime lastVisit)
        {
            try
            {
                DateTime now = DateTime.Now;
                // A last-active year before 1800 is treated as never saved, so there is no idle
                // time. A clock set backwards gives a negative span, which the caller counts as
                // 0.
                if (lastVisit.Year < 1800)
                {
                    lastVisit = now;
                }

                return now - lastVisit;
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Estimates levels won while away, using 80% of both the stored damage per second and the
        /// idle time. Starting from the current day and level, a level counts as beaten if enough
        /// time remains and damage over its duration exceeds its health. Past the last level of a
        /// day it rolls to the next day. It stops at the first level that fails, and always before
        /// the boss level. Each simulated level's time is subtracted. Any progress is written back,
        /// and a running level is restarted at the new position.
        /// </summary>
        private int BeatenLevelsAfk(float progressionAfkTime)
        {
            double damagePerSecond = PlayerPrefs.GetFloat(Consts.DamagePerSecondKey) * 0.8;
            int daysToBoss = zombieController.DaysToNextBoss(PlayerState.GameState.Day);
            double afkTime = progressionAfkTime * 0.8;
            int day = PlayerState.GameState.Day;
            int level = PlayerState.GameState.Level;

            int beatenLevels = 0;
            while (afkTime > 0)
            {
                if (daysToBoss <= 0 && day == level)
                {
                    daysToBoss = 0;
                    break;
                }

                SimulatedLevel simulatedLevel = zombieController.SimulateDayLevel(day, level);
                if (afkTime > simulatedLevel.LevelTime && simulatedLevel.LevelTime * damagePerSecond > simulatedLevel.TotalHealth)
                {
                    level++;
                    beatenLevels++;
                    if (level > day)
                    {
                        day++;
                        level = 1;
                        daysToBoss--;
                    }
                }
                else
                {
                    break;
                }

                afkTime -= simulatedLevel.LevelTime;
            }

            // A day rollover resets level to 1, so the day test catches the cases that the level
            // test misses.
            if (day > PlayerState.GameState.Day || level > PlayerState.GameState.Level)
            {
                PlayerState.GameState.Day = day;
                PlayerState.GameState.Level = level;
                if (LevelInProgress)
                {
                    zombieController.FinishLevel();
                    hamsterFortress.ResetFortress();
                    StartLevel();
                }
            }

            Debug.Log($"Successfuly beaten : {beatenLevels} levels");
            return beatenLevels;
        }

        /// <summary>
        /// Advances by Consts.GameSpeed after each wait of the same scaled length, so game time
        /// follows the wait.
        /// </summary>
        private IEnumerator TimeLoop()
        {
            while (true)
            {
                ProgressTime(Consts.GameSpeed);
                yield return new WaitForSeconds(Consts.GameSpeed);
            }
        }

        private IEnumerator ShowLoadingProgress(AsyncOperation asyncLoad)
        {
            _LoadingScreen.Switch(true);
            while (!asyncLoad.isDone)
            {
                _LoadingScreen.UpdateProgressText(asyncLoad.progress);
                yield return new WaitForEndOfFrame();
            }
        }

        /// <summary>
        /// Shared by TimeLoop and idle serving, so bonus timers and challenge timers count away
        /// time too.
        /// </summary>
        private void ProgressTime(float time)
        {
            PlayerState.DamageBonuses.ProgressTime(time);
            PlayerState.MoneyBonuses.ProgressTime(time);
            PlayerState.AtkSpeedBonuses.ProgressTime(time);
            CheckGameTime(time);
        }

        /// <summary>
        /// Runs on Start and on every resume; weapons are instantiated again from the current
        /// state, and volume defaults to 1 when unset.
        /// </summary>
        private void LoadGame()
        {
            Debug.Log("Loading Game");
            this.AutomaticWeaponManager.InstatiateWeapons();
            this.ManualWeaponManager.InstatiateWeapons();
            hamsterSuitsController.SetSuit(PlayerState.Suits.SelectedSuit);
            PlayerState.LoadDefeatedCats(zombieController.ZombieObjects, zombieController.ZombieBosses);

            AudioListener.volume = PlayerPrefs.GetFloat(Consts.Settings_Volume_Music, 1f);
        }

        private void SaveGame()
        {
            Debug.Log("Saving Game");
            PlayerState.Save();
            GameGrind.Journal.Save();
        }

        /// <summary>
        /// Prep time is used up first; a time limit only counts down after it. Hitting the limit
        /// calls LevelLost, which ends the challenge and sets timeScale to 0, so TimeLoop stalls
        /// and does not call LevelLost again.
        /// </summary>
        private void CheckGameTime(float time)
        {
            if (PlayerState.GameState is CustomGameState customMode)
            {
                if (customMode.PrepTime > 0)
                {
                    customMode.PrepTime -= time;
                }
                else if (customMode.TimeLimited)
                {
                    customMode.TimeLimit -= time;
                    if (customMode.TimeLimit <= 0)
                    {
                        LevelLost();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first boss whose startingDay equals day, or the default value when none
        /// matches.
        /// </summary>
        public ZombieObject GetBoss(int day)
        {
            return zombieController.ZombieBosses.FirstOrDefault(b => b.startingDay == day);
        }
    }
}
