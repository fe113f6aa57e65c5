/*
 * Each frame, turns the object to face left (y = 180) or right (y = 0) from the horizontal axis
 * and keeps the last facing when the input is zero. It also feeds the input's magnitude to the
 * animator's "Forward" float.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour
{
	private Animator animator;

	private void Start () {
		animator = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		float forwardInput = Input.GetAxis("Horizontal");
		Vector3 newEulerAngle = transform.localEulerAngles;
		if(forwardInput < 0)
		{
			newEulerAngle.y = 180f; 
		}
		else if(forwardInput > 0)
		{
			newEulerAngle.y = 0f;
		}
		transform.localRotation = Quaternion.Euler(newEulerAngle);
		animator.SetFloat("Forward", Mathf.Abs(forwardInput));
	}
}
