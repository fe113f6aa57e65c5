/*
 * Lets the player drop manual weapons onto the map grid and tracks the ones already placed.
 * StartManualWeaponPlacement spawns a preview weapon, shows the grid and confirm/cancel UI, and
 * slows time. While GridPlacemantMode is on, Update turns each click into MoveManualWeapon, which
 * keeps the footprint in bounds and on free cells and then repaints it. Confirm runs
 * PlaceManualWeapon, which spends one use, marks the cells taken and records the weapon in
 * FieldManualWeapons; Cancel destroys the preview. Both end through EndGridPlacement, which
 * restores normal time.
 */
using System.Collections.Generic;
using System.Linq;
using HamsterZombies.Model;
using HamsterZombies.Scriptables;
using HamsterZombies.Hamsters;
using HamsterZombies.Weapons.Manuals;
using UnityEngine;
using UnityEngine.UI;

namespace HamsterZombies
{
    public class ManualWeaponManager : MonoBehaviour
    {
        [SerializeField] private GridPlacementUI _PlacementUI;
        [SerializeField] private List<ManualWeaponsObject> manualWeaponsObjects;

        /// <summary>
        /// The preview instance for the current placement; ClearArea, PlaceManualWeapon and
        /// CancelManualWeaponPlacement all act on it.
        /// </summary>
        private ManualWeapon _ManualWeapon;
        public bool GridPlacemantMode;

        public WoolBall CurrentWoolBall;

        /// <summary>
        /// One list per weapon type of weapons placed on the grid; a type's entry stays null until
        /// its first weapon is added.
        /// </summary>
        public EnumArray<List<ManualWeapon>, ManualWeaponType> FieldManualWeapons { get; private set; } = new EnumArray<List<ManualWeapon>, ManualWeaponType>();
        
        
        private List<ManualWeaponsObject> orderedManualWeaponObjects;

        /// <summary>
        /// Built on first read and cached after that. StartManualWeaponPlacement indexes the cached
        /// field directly, so this property must be read first, for example through
        /// InstatiateWeapons.
        /// </summary>
        public List<ManualWeaponsObject> ManualWeaponObjects => orderedManualWeaponObjects ?? (orderedManualWeaponObjects = manualWeaponsObjects.OrderBy(a => (int) a.weaponType).ToList());

        private void Awake()
        {

            _PlacementUI.Confirm.onClick.AddListener(PlaceManualWeapon);
            _PlacementUI.Cancel.onClick.AddListener(CancelManualWeaponPlacement);
        }

        private void Update()
        {
            if (Player.Instance.ManualWeaponManager.GridPlacemantMode)
            {
                if (Input.GetMouseButtonDown(0)
                    && !PointerOverUICheck.Check())
                {
                    // Any exception while mapping the click to a cell or moving the preview
                    // cancels the whole placement.
                    try
                    {
                        var pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        var cellPosition = MapGrid.Instance.GetCellPosition(pos, out var point);
                        Player.Instance.ManualWeaponManager.MoveManualWeapon(cellPosition, point.X, point.Y);
                    }
                    catch
                    {
                        Player.Instance.ManualWeaponManager.CancelManualWeaponPlacement();

                    }
                }
            }
        }

        public void StartManualWeaponPlacement(ManualWeaponType chosenWeapon)
        {
            // Cancelling first resets the time scale to 1, so the slowdown below gives 0.1 rather
            // than compounding to 0.01.
            if (GridPlacemantMode)
            {
                CancelManualWeaponPlacement();
            }

            _PlacementUI.TurnOn();
            MapGrid.Instance.ShowGrid();
            MapGrid.Instance.StartColorPlacement();

            GridPlacemantMode = true;
            // The list is sorted by weaponType, so a type's entry sits at its enum value minus
            // one.
            var currentObjectData = orderedManualWeaponObjects[(int) chosenWeapon - 1];
            
            _ManualWeapon = Instantiate(currentObjectData.manualWeapon.gameObject).GetComponent<ManualWeapon>();
            _ManualWeapon.Data = SetupManualWeapon(PlayerState.GameState.ManualWeapons[chosenWeapon], currentObjectData);
            _ManualWeapon.transform.SetParent(MapGrid.Instance.transform, false);
            // Parks the preview at a fixed far point until a click moves it onto grid cells.
            _ManualWeapon.transform.position = new Vector3(200, 200, 200);
            _ManualWeapon.Type = chosenWeapon;

            // The placement UI becomes a child of the preview so the buttons travel with it.
            _PlacementUI.SetParent(_ManualWeapon.transform, false);
            _PlacementUI.transform.localPosition = new Vector3(0f, -.6f, 0f);

            // Both values are scaled together: 1 becomes 0.1 and 0.02 becomes 0.002, which keeps
            // the same number of physics steps per game second.
            Time.timeScale *= 0.1f;
            Time.fixedDeltaTime *= 0.1f;
        }

        public void MoveManualWeapon(Vector3 pos, int x, int y)
        {
            var weaponObj = manualWeaponsObjects[(int) _ManualWeapon.Type - 1];
            var topRightOffset = new Vector2(0, 0);

            for (int i = 0; i < weaponObj.SizeX; i++)
            {
                for (int j = 0; j < weaponObj.SizeY; j++)
                {
                    // CheckBounds may add to topRightOffset for each footprint cell. The total is
                    // then subtracted from the origin, so an offset of (1,0) moves x from 9 to 8.
                    MapGrid.Instance.CheckBounds(x+i, y+j, ref topRightOffset);
                }
            }

            x -= (int) topRightOffset.x;
            y -= (int) topRightOffset.y;

            for (int i = 0; i < weaponObj.SizeX; i++)
            {
                for (int j = 0; j < weaponObj.SizeY; j++)
                {
                   // If any cell is unavailable the method returns and the preview stays where it
                   // was.
                   if(!MapGrid.Instance.CheckCellAvailability(x + i, y + j))
                        return;
                }
            }

            MoveArea(x, y, weaponObj);
        }

        private void MoveArea(int x, int y, ManualWeaponsObject weapon)
        {
            var currentCount = 0;
            var sumatedPos = Vector3.zero;
            // The whole old footprint is cleared before the new one is painted, so where the two
            // areas overlap no clear wipes a cell already painted.
            ClearArea(weapon);

            for (int i = 0; i < weapon.SizeX; i++)
            {
                for (int j = 0; j < weapon.SizeY; j++)
                {
                    MapGrid.Instance.ChangeCellColor(x + i, y + j, new Color32(255, 190, 160, 180));
                    sumatedPos += MapGrid.Instance.GetCellPosition(x+i,y+j);

                    currentCount++;
                }
            }

            // The preview is centred on the mean of its cell positions; cells at world x 0 and 1
            // give 0.5.
            _ManualWeapon.transform.position = sumatedPos / currentCount;
            // The new origin is stored so the next ClearArea, PlaceManualWeapon and
            // RemoveWeaponFromField find these same cells.
            _ManualWeapon.PosX = x;
            _ManualWeapon.PosY = y;

            MapGrid.Instance.RefreshColor(false);
        }

        private void ClearArea(ManualWeaponsObject weapon)
        {
            for (int i = 0; i < weapon.SizeX; i++)
            {
                for (int j = 0; j < weapon.SizeY; j++)
                {
                    // Clears from the stored origin, which is the footprint painted by the
                    // previous MoveArea.
                    MapGrid.Instance.ChangeCellColor(_ManualWeapon.PosX + i, _ManualWeapon.PosY + j, new Color32(255, 255, 255, 0));
                }
            }
        }

        public void PlaceManualWeapon()
        {
            var weaponObj = manualWeaponsObjects[(int) _ManualWeapon.Type - 1];

            // Spends one use of this type from the saved game state.
            PlayerState.GameState.ManualWeapons[_ManualWeapon.Type].count--;
            for (int i = 0; i < weaponObj.SizeX; i++)
            {
                for (int j = 0; j < weaponObj.SizeY; j++)
                {
                    // Marks each footprint cell as taken; RemoveWeaponFromField sets them back to
                    // false.
                    MapGrid.Instance.SetCellPlacement(_ManualWeapon.PosX + i, _ManualWeapon.PosY + j, true);
                }
            }
            
            AddWeaponToField(_ManualWeapon);
            EndGridPlacement();
            // Use runs after EndGridPlacement, so the weapon acts at normal time scale.
            _ManualWeapon.Use();
        }

        public void CancelManualWeaponPlacement()
        {
            // EndGridPlacement moves the placement UI back under the grid before the preview is
            // destroyed; otherwise Destroy would take the UI with it.
            EndGridPlacement();
            var weaponObj = manualWeaponsObjects[(int) _ManualWeapon.Type - 1];

            ClearArea(weaponObj);

            MapGrid.Instance.RefreshColor(true);

            Destroy(_ManualWeapon.gameObject);
        }

        public void UpgradeWeapon(ManualWeaponType type)
        {
            var totalCost = PlayerState.GameState.ManualWeapons[type].UpgradeCost; 
            var money = PlayerState.GameState.Money;


            if (type == ManualWeaponType.Mine && PlayerState.GameState.ManualWeapons[type].weaponLevel == 0)
            {
                var ascendLevel = PlayerState.GameState.ManualWeapons[type].ascendLevel;
            }

            // Cost equal to the money is enough: with cost 100 and money 100 the upgrade goes
            // through and leaves 0.
            if (totalCost <= money)
            {
                var baseCount = PlayerState.GameState.ManualWeapons[type].maxCount;
                PlayerState.GameState.Money -= totalCost;
                PlayerState.GameState.ManualWeapons[type].weaponLevel++;
                
                
                // maxCount is read before and after the level rises. If it grew, one extra use is
                // added to count.
                if(baseCount < PlayerState.GameState.ManualWeapons[type].maxCount)
                    PlayerState.GameState.ManualWeapons[type].count++;
            }
        }

        /// <summary>
        /// Refills every weapon type to its maximum uses.
        /// </summary>
        public void RestockWeapons()
        {
            foreach (ManualWeaponData weapon in PlayerState.GameState.ManualWeapons)
            {
                weapon.count = weapon.maxCount;
            }
        }

        /// <summary>
        /// Nothing is spawned here; it copies the design values of each weapon object into the
        /// saved data, and its first read of ManualWeaponObjects builds the sorted cache.
        /// </summary>
        public void InstatiateWeapons()
        {
            foreach (var weaponObject in ManualWeaponObjects)
            {
                SetupManualWeapon(PlayerState.GameState.ManualWeapons[weaponObject.weaponType], weaponObject);
            }
        }

        public void UseNukeWeapon()
        {
            // Finds the scene object tagged "controller" and passes its boss flag and UseNuke
            // callback to the confirmation dialog.
            var controller = GameObject.FindGameObjectWithTag("controller").GetComponent<Zombies.ZombieController>();

            Player.Instance.GetNukeConfirmation.Show(controller.IsBossLevel, controller.UseNuke);
        }

        #region ManualWeaponsHolder

        private void EndGridPlacement()
        {
            _PlacementUI.transform.SetParent(MapGrid.Instance.transform, false);
            _PlacementUI.TurnOff();
            MapGrid.Instance.HideGrid();
            GridPlacemantMode = false;
            // Sets absolute defaults rather than undoing the multiplication, so any earlier
            // slowdown is cleared completely.
            Time.timeScale = 1f;
            Time.fixedDeltaTime = .02f;
        }

        private void AddWeaponToField(ManualWeapon weapon)
        {
            if (FieldManualWeapons[_ManualWeapon.Type] == null)
            {
                FieldManualWeapons[_ManualWeapon.Type] = new List<ManualWeapon>();
            }
         
            FieldManualWeapons[_ManualWeapon.Type].Add(_ManualWeapon);
        }

        public void RemoveAllWeaponsFromField()
        {
            var count = System.Enum.GetValues(typeof(ManualWeaponType)).Length;
            for (int i = 0; i < count; i++)
            {
                if (FieldManualWeapons[(ManualWeaponType)i] != null)
                {
                    // Iterates a copy, because RemoveWeaponFromField removes entries from the live
                    // list during the loop.
                    var weapons = FieldManualWeapons[(ManualWeaponType) i].ToArray();
                    for (int j = 0; j < weapons.Length; j++)
                    {
                        RemoveWeaponFromField(weapons[j], false);
                        weapons[j] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Frees the footprint's colour and occupancy and drops the weapon from its type list. When
        /// discreate is true the GameObject is not destroyed.
        /// </summary>
        public void RemoveWeaponFromField(ManualWeapon weapon, bool discreate = false)
        {
            var weaponObj = manualWeaponsObjects[(int) weapon.Type - 1];

            for (int i = 0; i < weaponObj.SizeX; i++)
            {
                for (int j = 0; j < weaponObj.SizeY; j++)
                {
                    MapGrid.Instance.ChangeCellColor(weapon.PosX + i, weapon.PosY + j, new Color32(255, 255, 255, 0));
                    MapGrid.Instance.SetCellPlacement(weapon.PosX + i, weapon.PosY + j, false);
                }
            }

            FieldManualWeapons[weapon.Type].Remove(weapon);
            MapGrid.Instance.RefreshColor(true);

            if (!discreate)
            {
                Destroy(weapon.gameObject);
            }
        }

        /// <summary>
        /// Overwrites the design fields of currentData with the weapon object's values and returns
        /// that same currentData.
        /// </summary>
        private ManualWeaponData SetupManualWeapon(ManualWeaponData currentData, ManualWeaponsObject manualWeaponsObject)
        {
            currentData.requiredDay = manualWeaponsObject.requiredDay;
            currentData.baseDamage = manualWeaponsObject.baseDamage;
            currentData.baseUseTime = manualWeaponsObject.baseUseTime;
            currentData.upgradeCostIncraseMultiplier = manualWeaponsObject.upgradeCostIncraseMultiplier;
            currentData.baseUpgradeCost = manualWeaponsObject.baseUpgradeCost;

            return currentData;
        }
        #endregion
    }
}
