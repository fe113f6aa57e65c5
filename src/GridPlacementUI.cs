/*
 * Reparents a placement panel, offsetting its scale from Awake by the parent's, and shows or hides
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridPlacementUI : MonoBehaviour
{
	public Button Confirm;
	public Button Cancel;

	private Vector3 _StartingScale;

	private void Awake()
	{
		_StartingScale = transform.localScale;
	}

	public void SetParent(Transform parent, bool worldPositionStays)
	{
		// Divides by the parent's local scale only, not its world scale, so a start scale of 1
		// under a parent of 2 becomes 0.5.
		var currentScale = _StartingScale;
		transform.SetParent(parent, worldPositionStays);
		var parentScale = parent.localScale;
		currentScale.x /= parentScale.x;
		currentScale.y /= parentScale.y;
		currentScale.z /= parentScale.z;
		transform.localScale = currentScale;
	}

	public void TurnOff()
	{
		gameObject.SetActive(false);
	}
	public void TurnOn()
	{
		gameObject.SetActive(true);
	}
}
