/*
 * Holds one static SROptions instance, created on first use of the class. It also declares two
 * attributes that may only be placed on properties and carry an increment or a minimum and maximum
 * as doubles.
 */
using System;

public class SROptions
{
	private static readonly SROptions _current = new SROptions();

	#region Attributes

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class IncrementAttribute : Attribute
	{
		public readonly double Increment;
	}

	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NumberRangeAttribute : Attribute
	{
		public readonly double Max;
		public readonly double Min;
	}

	#endregion
}
