using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
	// What to follow
	public Transform target;
	
	// Positional offset
	public Vector3 offset;
	
	/// <summary>
	/// LateUpdate runs after the target's Update, so this frame's position is followed.
	/// </summary>
	void LateUpdate()
	{
		if(target)
		{
			// Set the new position
			transform.position = target.position + offset;
		}
	}
}
