/// <summary>Random numbers.</summary>
public static class CCRandom
{
	/// <summary>An int from min (included) to max (excluded).</summary>
	public static int Range(int min, int max)
	{
		return UnityEngine.Random.Range(min, max);
	}
}
