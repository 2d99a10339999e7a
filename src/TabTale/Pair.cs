/*
 * Holds two values that only the constructor sets, because the setters are private.
 */
namespace TabTale
{
	/// <summary>Two values kept together.</summary>
	public class Pair<TFirst, TSecond>
	{
		public Pair(TFirst first, TSecond second)
		{
			First = first;
			Second = second;
		}

		public TFirst First { get; private set; }

		public TSecond Second { get; private set; }
	}
}
