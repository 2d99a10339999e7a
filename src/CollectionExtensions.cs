using System;
using System.Collections.Generic;

public static class CollectionExtensions
{
	public static void ForEach<T>(this T[] array, Action<T> action)
	{
		foreach (T item in array)
		{
			action(item);
		}
	}

	/// <summary>The greatest number of the list.</summary>
	public static int Max(this List<int> list)
	{
		int max = list[0];
		foreach (int item in list)
		{
			if (item > max)
			{
				max = item;
			}
		}
		return max;
	}

	/// <summary>The value of key, or the type's default when there is none.</summary>
	public static TValue GetValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TKey key)
	{
		TValue value;
		dictionary.TryGetValue(key, out value);
		return value;
	}
}
