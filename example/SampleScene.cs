// The game scene as the engine's scene file would hold it: the field, the king, the controllers and the UI.
using System;
using System.Collections.Generic;
using System.Linq;
using Anima2D;
using HamsterZombies;
using HamsterZombies.Hamsters;
using HamsterZombies.UI;
using HamsterZombies.UI.AnimBehaviours;
using HamsterZombies.UI.Dialog;
using HamsterZombies.UI.Panels;
using HamsterZombies.UI.Popups;
using HamsterZombies.Weapons;
using HamsterZombies.Zombies;
using HamsterZombies.Zombies.Effects;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    /// <summary>
    /// Builds the game scene in one pass. It creates the asset lists and controllers first, then
    /// the field, the effects and the UI. Only at the end does it hand the controllers their
    /// references to each other and to the player, so every object named there already exists.
    /// </summary>
    public static class SampleScene
    {
        // Geometry (world units; the screen maps 1:1). The gate is at the top, the throne below the grid.
        public static readonly Vector3 Doorway = new Vector3(0, 7, 0);
        /// <summary>
        /// The spawn point is one unit below the doorway, so zombies appear just inside the gate
        /// rather than on it.
        /// </summary>
        public static readonly Vector3 SpawnPoint = new Vector3(0, 6, 0);
        /// <summary>
        /// The throne is below the bottom wall, which spans y -0.9 to -0.5, so the king sits
        /// outside both the grid and the walled field.
        /// </summary>
        public static readonly Vector3 Throne = new Vector3(0, -2, 0);
        /// <summary>
        /// The exit is 1.5 units below the throne. The castle exit trigger sits here, and the
        /// tutorial trigger sits between this point and the throne.
        /// </summary>
        public static readonly Vector3 Exit = new Vector3(0, -3.5f, 0);
        /// <summary>
        /// The grid is 5 units wide (-2.5 to 2.5), one unit per column of GridWidth, and 4 units
        /// tall (0 to 4). Its bottom edge is half a unit above the bottom wall's top face.
        /// </summary>
        public const float GridLeft = -2.5f, GridRight = 2.5f, GridBottom = 0f, GridTop = 4f;
        public const int GridWidth = 5;
        /// <summary>
        /// This width goes to MapGrid as its line width and is also added in Cell. A cell centre
        /// therefore sits one line width past the cell's lower-left edge, plus half a cell.
        /// </summary>
        public const float LineWidth = 0.05f;

        // The centre of grid cell (x, y): 5 columns and 4 rows of 0.94-wide cells, 0.99 apart.
        public static Vector3 Cell(int x, int y) =>
            new Vector3(GridLeft + x * Assets.CellStep + LineWidth + 0.47f, GridBottom + y * Assets.CellStep + LineWidth + 0.47f, 0);

        /// <summary>
        /// Every object passed to Set or Add is created before that call. Where two objects refer
        /// to each other (king and fortress, ads offer and ads dialog, bonus indicators and bonuses
        /// dialog), the second reference is set only after both exist.
        /// </summary>
        public static void Build()
        {
            // Kit.Begin is called before any object is created, the same way MenuScene.Build
            // starts.
            Kit.Begin();
            // The camera is made early because its transform is the parallax target below. Its
            // Animator also goes to the player at the end.
            var camera = MainCamera();

            // These prefab lists are fetched up front but only assigned to the zombie controller
            // and the weapon managers in the reference section at the end.
            var zombieObjects = Assets.RegularZombies();
            var bosses = Assets.Bosses();
            var automaticWeapons = Assets.AutomaticWeapons();
            var manualWeapons = Assets.ManualWeapons();

            var player = Obj("Player").AddComponent<Player>();
            var automaticManager = Obj("AutomaticWeaponManager").AddComponent<AutomaticWeaponManager>();
            var manualManager = Obj("ManualWeaponManager").AddComponent<ManualWeaponManager>();
            var controllerObject = Obj("ZombieController");
            // The zombie controller's object is tagged "controller" as well as getting its
            // ZombieController component.
            controllerObject.tag = "controller";
            var zombieController = controllerObject.AddComponent<ZombieController>();
            // Each pair maps one suit field of the controller to its sprite. The five entries run
            // from no suit to the viking suit.
            var suits = Obj("HamsterSuitsController").Add<HamsterSuitsController>(
                ("noSuit", Sprite("suitNone")), ("armySuit", Sprite("suitSoldier")), ("archerSuit", Sprite("suitArcher")),
                ("elegantSuit", Sprite("suitElegant")), ("vikingSuit", Sprite("suitViking")));
            Obj("GoogleAdsController").AddComponent<GoogleAdsController>();

            // ---- the field ----
            var field = Obj("Field");
            field.AddComponent<GameScaler>();
            var f = field.transform;

            // The background sits at y 2, the same height as the camera and the shooting area. At
            // z 5 it is further from the camera (z -10) than the playfield objects.
            var background = Obj("background", f, 0, 2, 5);
            var cycle = background.AddComponent<SpriteCycle>();
            // The SpriteCycle gets two tiles as its renderers, and both use the same 6.4 by 12.4
            // background sprite.
            cycle.spriteRenderers = new List<SpriteRenderer>
            {
                Tile("backgroundTile1", background.transform), Tile("backgroundTile2", background.transform)
            };
            // The background follows the camera at half speed horizontally and not at all
            // vertically (factor 0.5, 0).
            background.Add<SpriteCycleParallax>(("target", camera.transform), ("factor", new Vector2(0.5f, 0f)));

            // At z 1 the shooting area lies between the background at z 5 and the camera.
            var shootingArea = Obj("shootingArea", f, 0, 2, 1);
            Layer(shootingArea, "shootingArea");
            // The 6.4 by 12.4 box centred at (0, 2) spans x -3.2 to 3.2 and y -4.2 to 8.2, the
            // same footprint as one background tile. Its side edges reach 0.1 into the side walls,
            // which start at x ±3.1.
            shootingArea.AddComponent<BoxCollider2D>().size = new Vector2(6.4f, 12.4f);

            // The side walls are 0.4 wide, spanning x -3.5 to -3.1 and 3.1 to 3.5. They are 12
            // tall around y 2, so they run from -4 to 8.
            Wall("leftWall", f, "SideWall", -3.3f, 2f, 0.4f, 12f);
            Wall("rightWall", f, "SideWall", 3.3f, 2f, 0.4f, 12f);
            // The top wall spans y 7.4 to 7.8, just above the doorway at 7. The bottom wall spans
            // y -0.9 to -0.5, just below the grid's bottom edge at 0.
            Wall("topWall", f, "HorizontalWall", 0f, 7.6f, 7f, 0.4f);
            Wall("bottomWall", f, "HorizontalWall", 0f, -0.7f, 7f, 0.4f);

            Art("gate", f, null, Doorway.x, Doorway.y);
            // The spawn point gets no component; its transform goes to the zombie controller in
            // the reference section.
            var spawnPoint = Obj("zombieSpawnPoint", f, SpawnPoint.x, SpawnPoint.y);

            var mapGrid = Obj("MapGrid", f);
            var gridMesh = Obj("gridMesh", mapGrid.transform);
            // The placement UI is made before MapGrid is added so that its Confirm and Cancel
            // buttons can be set. It is later given to the manual weapon manager.
            var placementUI = Ui("_PlacementUI", mapGrid.transform, false).AddComponent<GridPlacementUI>();
            placementUI.Confirm = Widget<Button>("Confirm", placementUI.transform);
            placementUI.Cancel = Widget<Button>("Cancel", placementUI.transform);
            // Only three corners are passed: (-2.5, 4), (2.5, 4) and (-2.5, 0). The mesh filter
            // and renderer live on the gridMesh child, not on MapGrid's own object.
            mapGrid.Add<MapGrid>(("_MeshFilter", gridMesh.AddComponent<MeshFilter>()), ("_MeshRenderer", gridMesh.AddComponent<MeshRenderer>()),
                ("_LeftUpCorner", Obj("leftUpCorner", mapGrid.transform, GridLeft, GridTop).transform),
                ("_RightUpCorner", Obj("rightUpCorner", mapGrid.transform, GridRight, GridTop).transform),
                ("_LeftDownCorner", Obj("leftDownCorner", mapGrid.transform, GridLeft, GridBottom).transform),
                ("GridWidth", GridWidth), ("LineWidth", LineWidth));

            var fortressObject = Obj("hamsterFortress", f);
            // kingSpot starts at the throne, the same position as the king, and it also carries
            // the king's light.
            var kingSpot = Obj("kingSpot", fortressObject.transform, Throne.x, Throne.y);
            var kingLight = Art("kingLight", kingSpot.transform);
            var castleExit = Obj("castleExit", fortressObject.transform, Exit.x, Exit.y);
            // The castle exit trigger is a 1.2 by 0.4 box around y -3.5.
            Trigger(castleExit, 1.2f, 0.4f);
            // The doorway has the same coordinates as the gate art but is parented to the
            // fortress.
            var doorway = Obj("_Doorway", fortressObject.transform, Doorway.x, Doorway.y);

            var kingObject = Obj("hamsterKing", f, Throne.x, Throne.y);
            kingObject.tag = "king";
            // The agent speed (1) and the king's own kingSpeed field (0.5) are set separately and
            // differ.
            kingObject.AddComponent<NavMeshAgent2D>().speed = 1f;
            kingObject.AddComponent<Animator>();
            // The king's collider is a trigger circle of radius 0.3, so it reports overlaps
            // without blocking movement.
            var kingCollider = kingObject.AddComponent<CircleCollider2D>();
            kingCollider.isTrigger = true;
            kingCollider.radius = 0.3f;
            Art("hamster", kingObject.transform, "hamster");
            // The grab point sits 0.35 above the king's origin. The same transform is the target
            // of the arm IK in KingRig.
            var king = kingObject.Add<HamsterKing>(("grabPoint", Obj("grabPoint", kingObject.transform, 0, 0.35f).transform),
                ("kingSpeed", 0.5f));
            var fortress = fortressObject.Add<HamsterFortress>(("hamsterKing", king), ("kingSpot", kingSpot),
                ("castleExit", castleExit.AddComponent<CastleExit>()), ("_Doorway", doorway.transform), ("kingLight", kingLight));
            // The king is created before the fortress exists. Its back reference is therefore set
            // only now, after the fortress has been given the king.
            Set(king, "fortress", fortress);
            // KingRig has to run after the king component is added, because it reads
            // king.grabPoint.
            KingRig(kingObject.transform, king.grabPoint);
            var shadow = Art("kingShadow", f);
            // The shadow follows the king 0.3 below and 0.1 further back in z. It is parented to
            // the field, not to the king.
            shadow.gameObject.Add<Follow>(("target", kingObject.transform), ("offset", new Vector3(0, -0.3f, 0.1f)));

            // The tutorial trigger is at y -2.8, between the throne (-2) and the castle exit
            // (-3.5), on the same vertical line x 0.
            var tutorialTrigger = Obj("tutorialTrigger", f, Throne.x, Throne.y - 0.8f);
            Trigger(tutorialTrigger, 1.2f, 0.2f);
            var tutorial = tutorialTrigger.AddComponent<TutorialTrigger>();

            // This is an empty anchor at the throne, passed to the automatic weapon manager as
            // weaponsSpace.
            var weaponsSpace = Obj("weaponsSpace", f, Throne.x, Throne.y);

            // ---- effects ----
            var effects = Obj("EffectsPool");
            // The pool gets a child transform as its space, plus three golden fire effect packs
            // ordered large to small.
            effects.Add<EffectsPool>(("poolSpace", Obj("poolSpace", effects.transform).transform),
                ("goldenBigFireEffects", Assets.EffectPack("GoldenBig")),
                ("goldenMediumFireEffects", Assets.EffectPack("GoldenMedium")),
                ("goldenSmallFireEffects", Assets.EffectPack("GoldenSmall")));
            // The blood particles are made with no parent and passed through Assets.Effect before
            // Prefab turns them into the controller's blood prefab.
            var blood = Particles("ZombieBlood", null);
            Assets.Effect(blood.gameObject);
            var bloodController = Obj("BloodEffectsController");
            bloodController.Add<BloodEffectsController>(("zombieBloodPrefab", Prefab(blood)),
                ("bloodField", Obj("bloodField", bloodController.transform).transform));

            // ---- the UI ----
            var canvas = Ui("Canvas", null).transform;

            // HUD
            var info = Ui("infoPanel", canvas).AddComponent<InfoPanelController>();
            var bossTimerObject = Ui("bossTimer", info.transform);
            // Nine day slots are created as children of the timer, before the two boss markers
            // that sit under the info panel.
            for (int i = 0; i < 9; i++) Widget<Image>("daySlot", bossTimerObject.transform);
            var markers = new[] { BossMarker(info.transform), BossMarker(info.transform) };
            // The markers array holds two entries, each built by BossMarker with its own "bossAdd"
            // child.
            info.bossTimer = bossTimerObject.Add<BossTimer>(("_BossIndicator", markers),
                ("_HighligthedDay", Sprite("dayToday")), ("_NormalDay", Sprite("day")));
            Fill(info);

            Fill(Ui("levelProgressBar", canvas).AddComponent<LevelProgressBar>());

            var bonusIndicators = Ui("bonusIndicators", canvas).AddComponent<BonusIndicators>();
            Set(bonusIndicators, "newBonusMark", Widget<Image>("newBonusMark", bonusIndicators.transform, false));
            Fill(bonusIndicators);

            var adsOffer = Ui("adsOffer", canvas).AddComponent<AdsOfferController>();
            adsOffer.adsButton = Widget<Button>("adsButton", adsOffer.transform);
            // The Animator sits on the button's own object, not on the offer panel.
            adsOffer.adsButtonAnimator = adsOffer.adsButton.gameObject.AddComponent<Animator>();
            adsOffer.moneyDialog = Sprite("adsMoney");
            adsOffer.damageDialog = Sprite("adsDamage");
            adsOffer.jewelsDialog = Sprite("adsJewels");
            adsOffer.fireSpeedDialog = Sprite("adsFireSpeed");

            var levelReward = Ui("lvlRewardController", canvas).AddComponent<LevelRewardController>();
            levelReward.getRewardButton = Widget<Button>("getRewardButton", levelReward.transform, false);
            // Clicking the reward button calls DisplayRewardDialog.
            Wire(levelReward.getRewardButton, levelReward.DisplayRewardDialog);
            levelReward.levelPanel = Fill(Ui("levelPanel", levelReward.transform, false).AddComponent<RewardDialog>());
            levelReward.regularRewardButton = Widget<Button>("regularRewardButton", levelReward.levelPanel.transform);
            levelReward.doubleRewardButton = Widget<Button>("doubleRewardButton", levelReward.levelPanel.transform);
            // There are two reward panels: a level panel, which holds the regular and double
            // reward buttons, and a boss panel.
            levelReward.bossPanel = Fill(Ui("bossPanel", levelReward.transform, false).AddComponent<BossDefetedScript>());

            var mark = Ui("manualWeaponMark", canvas).AddComponent<ManualWeaponMark>();
            Set(mark, "newManualMark", Widget<Image>("newManualMark", mark.transform, false));

            Widget<Button>("homeButton", canvas).gameObject.AddComponent<HomeButton>();
            var settingsButton = Widget<Button>("settingsButton", canvas);

            var delayedStart = Widget<CanvasGroup>("delayedStartCanvas", canvas);
            // The delayed start canvas starts fully transparent. Its count text is handed to the
            // player together with it.
            delayedStart.alpha = 0f;
            var delayedCount = Widget<TextMeshProUGUI>("delayedStartCount", delayedStart.transform);

            // Panels: the tabs, the weapon lists, premium, gallery and time travel
            var picker = Ui("panelPicker", canvas).AddComponent<PanelPicker>();
            var p = picker.transform;
            picker.automaticWeaponsButton = Tab("automaticWeaponsButton", p);
            picker.usablesWeapnsButton = Tab("usablesWeapnsButton", p);
            picker.premiumButton = Tab("premiumButton", p);
            // Both the premium and the time-travel tabs get a GameModeFilter. Only the time-travel
            // one sets deactivateButton; the premium one keeps the default.
            picker.premiumButton.gameObject.AddComponent<GameModeFilter>();
            picker.achievmentsButton = Tab("achievmentsButton", p);
            picker.newAchievmentMark = Widget<Image>("newAchievmentMark", picker.achievmentsButton.transform, false);
            picker.timeTravelButton = Tab("timeTravelButton", p);
            picker.timeTravelButton.gameObject.AddComponent<GameModeFilter>().deactivateButton = true;

            picker.weaponsScroll = Ui("weaponsScroll", p);
            // The two content transforms are created here under the picker's scrolls, but they are
            // handed to the shooter and manual upgrade controllers made further down.
            var weaponsContent = Ui("weaponsContent", picker.weaponsScroll.transform);
            picker.usablesScroll = Ui("usablesScroll", p, false);
            var usablesContent = Ui("usablesContent", picker.usablesScroll.transform);
            picker.premiumPanel = Ui("premiumPanel", p, false);
            // The premium panel holds only this text.
            Widget<Text>("premiumInfo", picker.premiumPanel.transform).text = "The shop is closed.";

            picker.achievmentsPanel = Ui("achievmentsPanel", p, false);
            var gallery = picker.achievmentsPanel.AddComponent<AchievmentsPanel>();
            var list = Ui("achievmentsList", picker.achievmentsPanel.transform);
            // Two panel prefabs are used, one for regular zombies and one for bosses, together
            // with the list's own transform and the zombie controller.
            var beaten = list.Add<BeatenZombiesPanel>(("zombiePanel", Assets.ZombiePanel("ZombiePanel")),
                ("bossPanel", Assets.ZombiePanel("BossPanel")), ("zombieListPanel", list.transform), ("zombieController", zombieController));
            var zombieInfo = Ui("zombieInfoPanel", picker.achievmentsPanel.transform, false);
            Set(gallery, "beatenZombiesPanel", beaten);
            Set(gallery, "achievmentsList", list.transform);
            Set(gallery, "zombieInfoPanel", zombieInfo.transform);
            // The gallery's three named fields are set first; Fill then gets the zombie info
            // panel's transform as its second argument.
            Fill(gallery, zombieInfo.transform);

            picker.timeTravelPanel = Ui("timeTravelPanel", p, false);
            var travel = picker.timeTravelPanel.AddComponent<TimeTravelPanelController>();
            // The reset button sits inside availableTimeTravel. The confirmation button, and the
            // final dialog's two reward texts and claim button, sit inside their own dialogs.
            travel.availableTimeTravel = Widget<RectTransform>("availableTimeTravel", travel.transform);
            travel.resetButton = Widget<Button>("resetButton", travel.availableTimeTravel);
            travel.confirmationDialog = Widget<RectTransform>("confirmationDialog", travel.transform, false);
            travel.ConfirmationButton = Widget<Button>("ConfirmationButton", travel.confirmationDialog);
            travel.finalDialog = Widget<RectTransform>("finalDialog", travel.transform, false);
            travel.jewelReward = Widget<Text>("jewelReward", travel.finalDialog);
            travel.damageReward = Widget<Text>("damageReward", travel.finalDialog);
            travel.claimButton = Widget<Button>("claimButton", travel.finalDialog);

            var shooterController = Ui("shooterController", canvas).AddComponent<ShooterController>();
            // Each controller is given the content transform created under the picker's matching
            // scroll.
            shooterController.content = weaponsContent;
            shooterController.upgradePrefab = Assets.WeaponSlot();
            var manualsController = Ui("manualsController", canvas).AddComponent<ManualWeaponsUpgradesController>();
            manualsController.content = usablesContent;
            manualsController.upgradePrefab = Assets.ManualSlot();

            // Banners
            var dayIndicator = Banner<DayIndicator>("dayIndicator", "dayBanner", canvas);
            var levelText = Banner<LevelTextIndicator>("levelTextIndicator", "levelBanner", canvas);

            var floating = Ui("floatingTexts", canvas).AddComponent<FloatingTextsController>();
            Set(floating, "floatingSpace", Ui("floatingSpace", floating.transform).transform);
            Set(floating, "floatingTextPrefab", Assets.FloatingText());

            // Dialogs
            var rewind = Dialog<RewindController>("rewindController", canvas, out _, "Display", "DisplayExit");
            // The DisplayExit state then carries two behaviours: the WindowState that Dialog added
            // to hide the window, and this RewindAnimBehaviour.
            EngineHost.AddStateBehaviour(rewind.GetComponent<Animator>(), "DisplayExit", new RewindAnimBehaviour());
            var bossLost = Dialog<BossLostDialog>("bossLostDialog", canvas, out _);
            var idleIncome = Dialog<IdleIncomeDialog>("idleIncomeDialog", canvas, out _);

            var nuke = Ui("nukeConfirmation", canvas).AddComponent<NukeConfirmation>();
            var nukePanel = Ui("_DialogPanel", nuke.transform);
            // The same panel is both set as _DialogPanel and passed to Fill.
            Set(nuke, "_DialogPanel", nukePanel);
            Fill(nuke, nukePanel.transform);

            var adsDialog = Ui("dialogController", canvas).AddComponent<AdsDialogController>();
            adsDialog.adsDialog = Widget<RectTransform>("adsDialog", adsDialog.transform, false);
            var getBonus = Widget<Button>("getBonusButton", adsDialog.adsDialog);
            Set(adsDialog, "getBonusButton", getBonus);
            Set(adsDialog, "adsButttonText", Widget<TextMeshProUGUI>("adsButttonText", getBonus.transform));
            Fill(adsDialog, adsDialog.adsDialog);
            // The animator goes on the controller's own object, while its Show and Hide states
            // toggle the inner adsDialog rect.
            Window(adsDialog.gameObject.AddComponent<Animator>(), adsDialog.adsDialog.gameObject, "Show", "Hide");
            // This link is set only now because the ads offer was built earlier, before this
            // dialog existed.
            adsOffer.dialogController = adsDialog;

            var bonusesDialog = Ui("bonusesDialog", canvas).AddComponent<BonusesDialog>();
            // bonusIndicators was created earlier, so its link to this dialog is set here.
            Set(bonusIndicators, "bonusesDialog", bonusesDialog);
            var bonusesWindow = Ui("bonusesWindow", bonusesDialog.transform, false);
            Set(bonusesDialog, "bonusesList", Ui("bonusesList", bonusesWindow.transform).transform);
            Set(bonusesDialog, "bonusObject", Assets.BonusPanel());
            Set(bonusesDialog, "dmgBonusIcon", Sprite("bonusDamage"));
            Set(bonusesDialog, "moneyBonusIcon", Sprite("bonusMoney"));
            Set(bonusesDialog, "atkSpeedIcon", Sprite("bonusSpeed"));
            Fill(bonusesDialog, bonusesWindow.transform);
            // As with the ads dialog, the animator lives on the outer object and toggles the inner
            // window.
            Window(bonusesDialog.gameObject.AddComponent<Animator>(), bonusesWindow, "Show", "Hide");

            var result = Ui("resultPanel", canvas, false).AddComponent<ResultPanel>();
            Set(result, "_TryAgain", Widget<Button>("_TryAgain", result.transform, false));
            Fill(result);

            var settings = Ui("settings", canvas, false).AddComponent<SettingsController>();
            // Settings wires the vibration button, sets the named fields and then sets the two
            // slider ranges.
            Settings(settings);
            // Clicking settingsButton activates the settings panel captured by the lambda.
            Wire(settingsButton, () => settings.gameObject.SetActive(true));

            var hints = Ui("hints", canvas).AddComponent<HintsController>();
            foreach (var name in new[] { "upgradeHint", "automaticWeaposnHint", "bonusesHint", "manualWeaponsHint", "manualWeaponsUseHint" })
            {
                // Each hint is declared inside the loop, so each lambda captures its own button.
                // Every hint is set on HintsController under its object's name, for example
                // "bonusesHint".
                var hint = Widget<Button>(name, hints.transform, false);
                Wire(hint, () => hint.gameObject.SetActive(false));   // a tap on a hint closes it
                Set(hints, name, hint.transform);
            }

            var intro = Intro(canvas, info.transform);
            // The tutorial trigger was made with the field, but it gets its intro controller only
            // now that the intro exists.
            Set(tutorial, "introController", intro);

            var loading = Ui("_LoadingScreen", canvas, false).AddComponent<LoadingCanvas>();
            Fill(loading);

            // The time-travel animation: its "reset" clip ends by calling FinishTravel.
            var travelAnimation = Ui("animator", canvas);
            // The animator and FinishResetAnimation share one object, because Unity delivers
            // animation events to components on the animator's object. The event fires 2 seconds
            // into "reset".
            travel.animator = travelAnimation.AddComponent<Animator>();
            travelAnimation.AddComponent<FinishResetAnimation>().travelController = travel;
            EngineHost.AddAnimationEvent(travel.animator, "reset", 2f, "FinishTravel");
            // Fill runs only after the animator has been assigned.
            Fill(travel);

            // ---- the references between them ----
            Set(zombieController, "hamsterKing", king);
            // The controllers get the prefab lists fetched at the start and the scene objects
            // created above.
            Set(zombieController, "zombieObjects", zombieObjects);
            Set(zombieController, "zombieBosses", bosses);
            // The pool prefab is made from a new ZombiePool object via Prefab.
            Set(zombieController, "poolPrefab", Prefab(Obj("ZombiePool").AddComponent<ZombiePoolController>()));
            Set(zombieController, "zombieSpawnPoint", spawnPoint.transform);

            Set(automaticManager, "automaticWeaponObjects", automaticWeapons);
            Set(automaticManager, "suitsController", suits);
            Set(automaticManager, "weaponsSpace", weaponsSpace.transform);
            Set(manualManager, "_PlacementUI", placementUI);
            Set(manualManager, "manualWeaponsObjects", manualWeapons);

            // There are 22 name and value pairs. Each name is a field of Player and each value an
            // object built above, and the loop below sets them one by one.
            var fields = new (string, object)[]
            {
                ("resultPanel", result), ("hamsterFortress", fortress), ("_InfoPanel", info), ("zombieController", zombieController),
                ("_LoadingScreen", loading), ("delayedStartCanvas", delayedStart), ("delayedStartCount", delayedCount),
                ("dayIndicator", dayIndicator), ("levelTextIndicator", levelText), ("introController", intro),
                ("rewindController", rewind), ("idleIncomeDialog", idleIncome), ("panelPicker", picker),
                ("hamsterSuitsController", suits), ("bossLostDialog", bossLost), ("nukeConfirmation", nuke),
                ("shooterController", shooterController), ("manualsController", manualsController),
                ("automaticWeaponManager", automaticManager), ("manualWeaponManager", manualManager),
                ("cameraAnimator", camera.GetComponent<Animator>()), ("lvlRewardController", levelReward),
            };
            foreach (var (name, value) in fields) Set(player, name, value);
        }

        static GameObject MainCamera()
        {
            // The camera is centred at y 2 like the field's background and shooting area, and sits
            // 10 units in front of z 0.
            var go = Obj("Main Camera", null, 0, 2, -10);
            go.tag = "MainCamera";
            go.AddComponent<Camera>();
            go.AddComponent<Animator>();
            // The EventSystem is created together with the camera here.
            Obj("EventSystem").AddComponent<EventSystem>();
            return go;
        }

        static SpriteRenderer Tile(string name, Transform parent)
        {
            var r = Obj(name, parent).AddComponent<SpriteRenderer>();
            // Each tile's sprite is 6.4 by 12.4, matching the shooting area's collider.
            r.sprite = Sprite("background", 6.4f, 12.4f);
            return r;
        }

        // The king's bones: an arm (two-bone limb IK reaching for the grab point) and a tail (CCD IK),
        // updated in order by an IK group; a control follows the hand.
        static void KingRig(Transform king, Transform grabPoint)
        {
            // All bones, IK components and the control are children of one kingRig object under
            // the king.
            var rig = Obj("kingRig", king);
            var arm = Obj("arm", rig.transform, 0.15f, 0.05f).AddComponent<Bone2D>();
            var hand = Obj("hand", arm.transform, 0.2f, 0f).AddComponent<Bone2D>();
            // Both bones are 0.2 long. The hand starts 0.2 along the arm, which puts it at the
            // arm's tip.
            arm.length = hand.length = 0.2f;
            var tail = new List<Bone2D>();
            for (int i = 0; i < 3; i++)
            {
                // tail1 hangs from the rig at (-0.1, -0.2). tail2 and tail3 each hang 0.1 along
                // their parent bone, matching the 0.1 bone length, so the three form one chain.
                var bone = Obj("tail" + (i + 1), i == 0 ? rig.transform : tail[i - 1].transform, i == 0 ? -0.1f : 0.1f, i == 0 ? -0.2f : 0f).AddComponent<Bone2D>();
                bone.length = 0.1f;
                tail.Add(bone);
            }
            // Pose wraps a bone in a SolverPose and is used by both solvers.
            SolverPose Pose(Bone2D b) => new SolverPose { bone = b };
            var armIk = Obj("armIk", rig.transform).AddComponent<Ik2D>();
            armIk.target = grabPoint;
            // The limb solver is rooted at the arm, and its two poses are the arm and then the
            // hand.
            armIk.solver = new IkSolver2DLimb { rootBone = arm, solverPoses = new List<SolverPose> { Pose(arm), Pose(hand) } };
            var tailIk = Obj("tailIk", rig.transform).AddComponent<Ik2D>();
            // The tail's target is a fixed point at (-0.4, -0.3) under the rig, unlike the arm's
            // target, which is the grab point.
            tailIk.target = Obj("tailTarget", rig.transform, -0.4f, -0.3f).transform;
            // The CCD solver takes the three tail bones in chain order, starting from tail1.
            tailIk.solver = new IkSolver2DCCD { rootBone = tail[0], solverPoses = tail.Select(Pose).ToList() };
            // The group lists the arm IK before the tail IK.
            rig.Add<IkGroup>(("m_IkComponents", new List<Ik2D> { armIk, tailIk }));
            // The pose manager starts with an empty pose list.
            rig.Add<PoseManager>(("m_Poses", new List<Pose>()));
            // The control is bound to the hand bone's transform.
            Obj("handControl", rig.transform).Add<Control>(("m_BoneTransform", hand.transform));
        }

        static void Wall(string name, Transform parent, string tag, float x, float y, float w, float h)
        {
            // Wall makes a solid, non-trigger box whose tag comes from the caller, "SideWall" or
            // "HorizontalWall".
            var go = Obj(name, parent, x, y);
            go.tag = tag;
            go.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        }

        static void Trigger(GameObject go, float w, float h)
        {
            // Unlike Wall, Trigger sets isTrigger and adds no tag.
            var box = go.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(w, h);
        }

        // A boss marker of the boss timer; its first child is the "boss today" badge.
        static Transform BossMarker(Transform parent)
        {
            // Both the marker and its badge are Image widgets.
            var marker = Widget<Image>("bossMarker", parent, false);
            Widget<Image>("bossAdd", marker.transform);
            return marker.transform;
        }

        static MultiImageButton Tab(string name, Transform parent)
        {
            var tab = Widget<MultiImageButton>(name, parent);
            // Each tab gets an "icon" Image child.
            Widget<Image>("icon", tab.transform);
            return tab;
        }

        // A banner: its "Display" clip shows the window and hides it again after 3 seconds.
        static T Banner<T>(string name, string window, Transform parent) where T : MonoBehaviour
        {
            var go = Ui(name, parent);
            // The banner's window is a child of the banner object.
            var w = Ui(window, go.transform, false);
            var animator = go.AddComponent<Animator>();
            // There is no hide state; the window is hidden instead by Banner.HideBanner through
            // the event below.
            Window(animator, w, "Display", null);
            // Banner sits on the animator's object, so the HideBanner event reaches it.
            go.AddComponent<Banner>().window = w;
            EngineHost.AddAnimationEvent(animator, "Display", 3f, "HideBanner");
            // The T component is added last and filled against the window.
            return Fill(go.AddComponent<T>(), w.transform);
        }

        // A dialog whose animator's show and hide clips show and hide its window, which holds its widgets.
        static T Dialog<T>(string name, Transform parent, out GameObject window, string show = "Show", string hide = "Hide") where T : MonoBehaviour
        {
            var go = Ui(name, parent);
            // The window is named after the dialog with "Window" appended, for example
            // "bossLostDialogWindow", and is returned through window.
            window = Ui(name + "Window", go.transform, false);
            Window(go.AddComponent<Animator>(), window, show, hide);
            return Fill(go.AddComponent<T>(), window.transform);
        }

        static void Window(Animator animator, GameObject window, string show, string hide)
        {
            // Each WindowState gets only one of its arrays; the other stays empty. The show state
            // therefore never hides anything, and the hide state never shows anything.
            EngineHost.AddStateBehaviour(animator, show, new WindowState { show = new[] { window } });
            // A null hide name adds only the show state, as Banner does.
            if (hide != null) EngineHost.AddStateBehaviour(animator, hide, new WindowState { hide = new[] { window } });
        }

        static void Settings(SettingsController settings)
        {
            var t = settings.transform;
            var vibration = Widget<Button>("vibrationButton", t);
            // A click on the vibration button calls VibrationValueChanged. Its on and off images
            // are children of the button.
            Wire(vibration, settings.VibrationValueChanged);
            Set(settings, "vibrationOn", Widget<Image>("vibrationOn", vibration.transform));
            Set(settings, "vibrationOff", Widget<Image>("vibrationOff", vibration.transform));
            Set(settings, "paymentsLabel", Widget<RectTransform>("paymentsLabel", t));
            var restoreSlot = Widget<RectTransform>("restorePaymentsSlot", t);
            Set(settings, "restorePaymentsSlot", restoreSlot);
            // The restore button sits inside restorePaymentsSlot.
            Set(settings, "restorePaymentsButton", Widget<Button>("restorePaymentsButton", restoreSlot));
            Fill(settings);
            foreach (var name in new[] { "horizontalSlider", "verticalSlider" })
            {
                // This loop runs after Fill. It casts what the two slider fields hold to Slider
                // and sets each range to -1 to 1.
                var slider = (Slider)Get(settings, name);
                slider.minValue = -1f;
                slider.maxValue = 1f;
            }
        }

        // The intro: each "IntroN" clip shows its own window; the first has Next, the fourth Done.
        static IntroController Intro(Transform canvas, Transform infoPanel)
        {
            var go = Ui("introController", canvas);
            var t = go.transform;
            // There are four windows, intro1 to intro4, at indices 0 to 3.
            var windows = Enumerable.Range(1, 4).Select(i => Ui("intro" + i, t, false)).ToArray();
            // Texts are picked by index, so window i gets the i-th line.
            for (int i = 0; i < 4; i++)
                Widget<Text>("introText", windows[i].transform).text = new[]
                {
                    "The zombie cats are coming for the king!", "Tap the field to fire the gun.",
                    "They have caught the king!", "The king is lost. Now it is your turn."
                }[i];
            var animator = go.AddComponent<Animator>();
            // State "IntroN" shows window N-1 and hides the other three. For Intro3, windows[2] is
            // shown and windows 0, 1 and 3 are hidden, so whichever state is entered leaves
            // exactly its own window visible.
            for (int i = 0; i < 4; i++)
                EngineHost.AddStateBehaviour(animator, "Intro" + (i + 1),
                    new WindowState { show = new[] { windows[i] }, hide = windows.Where((w, j) => j != i).ToArray() });
            var intro = go.AddComponent<IntroController>();
            // Next lives in the first window and Done in the fourth. hideBottom and skipButton are
            // children of the intro object itself.
            Set(intro, "intro1Next", Widget<Button>("intro1Next", windows[0].transform));
            Set(intro, "intro4DoneButton", Widget<Button>("intro4DoneButton", windows[3].transform));
            Set(intro, "infoPanel", infoPanel);
            Set(intro, "hideBottom", Widget<RectTransform>("hideBottom", t, false));
            Set(intro, "skipButton", Widget<Button>("skipButton", t, false));
            return intro;
        }
    }
}
