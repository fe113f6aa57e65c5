/*
 * Fixed-size array indexed by enum values. The constructor sizes storage to the number of declared
 * enum values and throws for a non-enum key type. The indexer converts each key to its integer
 * value.
 */
using System;
using System.Collections;

namespace HamsterZombies.Hamsters
{
	[Serializable]
	public class EnumArray<ElementType, EnumKey> : IEnumerable where EnumKey : struct, IConvertible
	{
		[UnityEngine.SerializeField]
		private ElementType[] data;

		public EnumArray()
		{
			if (typeof(EnumKey).IsEnum)
			{
				int count = Enum.GetValues(typeof(EnumKey)).Length;
				data = new ElementType[count];
			}
			else
			{
				throw new Exception("Not enum key");
			}
		}

		public int Count { get { return Array.Length; } }
		public ElementType[] Array { get { return data; } }

		public void Clear()
		{
			// Replaces storage with a new array of the same length, which resets every slot to its
			// default.
			data = new ElementType[data.Length];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return (data.GetEnumerator());
		}

		public ElementType this[EnumKey index]
		{
			get
			{
				// Only keys whose integer value is from 0 to Count-1 map to a slot. Any other
				// value throws IndexOutOfRangeException.
				return data[Convert.ToInt32(index)];
			}
			set
			{
				data[Convert.ToInt32(index)] = value;
			}
		}
	}
}
