/*
 * Returns the unsigned angle between a and b, negated when their cross product points against
 * forward.
 */
using UnityEngine;

namespace Anima2D
{
	public static class MathUtils
	{	
		public static float SignedAngle (Vector3 a, Vector3 b, Vector3 forward)
		{
			float angle = Vector3.Angle(a, b); 
			float sign = Mathf.Sign(Vector3.Dot(forward, Vector3.Cross(a, b)));
			return angle * sign;
		}
	}
}
