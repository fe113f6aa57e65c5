/*
 * Analytic two-bone solver. It applies the law of cosines to the bone lengths and the
 * root-to-target distance to get the first bone's offset and the second bone's bend. It then
 * writes both as Z rotations into the two solver poses.
 */
using UnityEngine;

namespace Anima2D
{
	[System.Serializable]
	public class IkSolver2DLimb : IkSolver2D
	{
		public bool flip;
		
		protected override void DoSolverUpdate()
		{
			if(!rootBone || solverPoses.Count != 2)
			{
				return;
			}

			SolverPose sp0 = solverPoses[0];
			SolverPose sp1 = solverPoses[1];
							
			Vector3 target = targetPosition - rootBone.transform.position;
			
			target.z = 0f;
			
			float targetMag = target.magnitude;

			float a = 0f;
			float b = 0f;
			
			float f = target.sqrMagnitude;
			
			float l1 = sp0.bone.length * sp0.bone.length;
			float l2 = sp1.bone.length * sp1.bone.length;			
			
			float _a = (f + l1 - l2) / (2f * sp0.bone.length * targetMag);
			float _b = (f - l1 - l2) / (2f * sp0.bone.length * sp1.bone.length);
			
			// When the target is out of reach or too close, the cosines fall outside [-1,1] and
			// both angles stay 0, so the chain points straight at the target. At zero distance the
			// division gives NaN or infinity, which also fails these checks.
			if(_a >= -1f && _a <= 1f && _b >= -1f && _b <= 1f) 
			{
				a = Mathf.Acos(_a) * Mathf.Rad2Deg;
				b = (Mathf.Acos(_b) * Mathf.Rad2Deg);
			}
			
			// flip mirrors the bend to the other side of the root-to-target line.
			float factor = flip ? -1f : 1f;
			
			Vector3 _target = Vector3.ProjectOnPlane(targetPosition - rootBone.transform.position,rootBone.transform.forward);
			
			// The direction is expressed in parent space, so the angle suits a local rotation.
			if(rootBone.transform.parent)
			{
				_target = rootBone.transform.parent.InverseTransformDirection(_target);
			}
			
			float angle = Mathf.Atan2(_target.y, _target.x) * Mathf.Rad2Deg;

			sp0.solverRotation = Quaternion.Euler(0f,0f,angle - (factor * a));
			sp1.solverRotation = Quaternion.Euler(0f,0f,factor * b);
		}
	}
}
