using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
	/// <summary>
	/// The receiver sprites used in the cycle
	/// </summary>
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
	
	/// <summary>
	/// The cycle position offset
	/// </summary>
	[Range(0, 1)] public float offset;

	private float mPosition;
	private float totalWidth = 1f;


	
	/// <summary>
	/// Receiver sprite renderers are arranged and cycled here
	/// </summary>
	public float position
	{
		get
		{
			return mPosition;
		}
		set 
		{
			// Scale position by local scale
			float ratio = transform.localScale.x;
			mPosition = value;
			// Dividing by scale keeps the scroll in local units; a zero or negative scale leaves
			// the value unscaled.
			if (ratio > 0f) mPosition /= ratio;
			
			// Spacing and origin
			Vector3 space = Vector3.zero;
			
			// Initialize total width
			totalWidth = 0;

			// For each renderer
			for (int i = 0; i < spriteRenderers.Count; i++)
			{
				// First pass lays sprites end to end from zero; null renderers or missing sprites
				// are skipped and add no width.
				SpriteRenderer r = spriteRenderers[i];
				
				// Sanity check
				if (r && r.sprite)
				{
					// Position
					r.transform.localPosition = space;

					// Compute the next space
					space.x += r.sprite.bounds.size.x;

					// Increase total width
					totalWidth += r.sprite.bounds.size.x;
				}
			}
			
			// Loop position
			var p = mPosition % totalWidth;
			
			// For each renderer
			for (int i = 0; i < spriteRenderers.Count; i++)
			{
				// Example: two sprites 10 wide, totalWidth 20, position -15. The remainder keeps
				// its sign, so p is -15; the sprite at 0 reaches -15, which is at most -10, and
				// wraps to 5; the sprite at 10 goes to -5.
				SpriteRenderer r = spriteRenderers[i];
				
				// Sanity check
				if (r && r.sprite)
				{
					// Position
					Vector3 newpos = r.transform.localPosition + Vector3.right * p;
					
					// Position should loop between [(0, width), (width, 2 * width)]
					if (newpos.x <= -r.sprite.bounds.size.x) newpos.x += totalWidth;
					else if (newpos.x > totalWidth) newpos.x -= totalWidth;
					
					// Position offset
					newpos.x -= offset * totalWidth;
					// offset shifts the whole strip left by that fraction of its width, e.g. 0.5
					// of 20 moves it 10.
					r.transform.localPosition = newpos;
				}
			}
		}
	}

	/// <summary>
	/// Awake and OnValidate both reset to 0, so the strip is re-laid out in play and whenever
	/// inspector values change.
	/// </summary>
	void Awake()
	{
		position = 0;
	}

	void OnValidate()
	{
		position = 0;
	}
}
