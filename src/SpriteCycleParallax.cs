using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
	/// <summary>
	/// The target to derive parallax from.
	/// </summary>
	public Transform target;
	
	/// <summary>
	/// The parallax factor
	/// </summary>
	public Vector2 factor;

	private SpriteCycle spriteCicle;


	
	void Awake()
	{
		spriteCicle = GetComponent<SpriteCycle>();
	}

	void Start()
	{
		if (!target && Camera.main)
		{
			target = Camera.main.transform;
		}
	}

	void Update()
	{
		// factor scales target motion: x drives the looping scroll and y moves this object
		// directly. A factor of 0 holds the layer still.
		if (target && spriteCicle)
		{
			// Set positions
			spriteCicle.position = target.position.x * factor.x;
			Vector3 temp = transform.localPosition;
			temp.y = target.position.y * factor.y;
			transform.localPosition = temp;
		}
	}
}
