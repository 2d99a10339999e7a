using System;

/// <summary>Steps through the values of an enum.</summary>
public static class CCEnum
{
	/// <summary>The value offset places after value in declaration order (wrapping round).</summary>
	public static T Get<T>(T value, int offset) where T : struct, Enum
	{
		T[] values = (T[])Enum.GetValues(typeof(T));
		int index = Array.IndexOf(values, value);
		int count = values.Length;
		return values[(((index + offset) % count) + count) % count];
	}
}
