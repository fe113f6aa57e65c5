/*
 * Rebuilds the weapon upgrade list: it clears content, then adds one WeaponUpgradeButton per
 * automatic weapon object and calls InitializeWeaponSlot on each.
 */
using HamsterZombies.Scriptables;
using UnityEngine;

namespace HamsterZombies.UI
{
	public class ShooterController : MonoBehaviour
	{
		public GameObject content;
		public WeaponUpgradeButton upgradePrefab;

		public void Initialize()
		{
			DisplayShooterList();
		}

		public void DisplayShooterList()
		{
			foreach (Transform child in content.transform)
			{
				// Destroy takes effect at the end of the frame, so the old rows sit beside the new
				// ones until then.
				Destroy(child.gameObject);
			}

			foreach (AutomaticWeaponObject weapon in Player.Instance.AutomaticWeaponManager.AutomaticWeaponObjects)
			{
				var button = Instantiate(upgradePrefab, content.transform);
				button.InitializeWeaponSlot(weapon);
			}
		}
	}
}
