/*
 * Rebuilds the manual weapons list. DisplayShooterList destroys every existing slot under content,
 * then creates and initialises one ManualWeaponUpgradeButton per weapon object from the manual
 * weapon manager. Unity's Destroy takes effect at the end of the frame, so old and new slots
 * briefly share the parent.
 */
using UnityEngine;

namespace HamsterZombies.UI
{
    public class ManualWeaponsUpgradesController : MonoBehaviour
    {
        public GameObject content;
        public ManualWeaponUpgradeButton upgradePrefab;

        public void Initialize()
        {
            DisplayShooterList();
        }
        
        public void DisplayShooterList()
        {
            foreach (Transform child in content.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (var weaponObject in Player.Instance.ManualWeaponManager.ManualWeaponObjects)
            {
                var slot = Instantiate(upgradePrefab, content.transform);
                slot.InitializeWeaponSlot(weaponObject);
            }
        }
    }
}
