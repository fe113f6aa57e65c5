/*
 * Asset holding a serialized list of entries, each pairing a path with a local position, rotation
 * and scale.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
	public class Pose : ScriptableObject
	{
		[System.Serializable]
		public class PoseEntry
		{
			public string path;
			public Vector3 localPosition;
			public Quaternion localRotation;
			public Vector3 localScale;
		}
		
		[SerializeField]
		private List<PoseEntry> m_PoseEntries;
	}
}
