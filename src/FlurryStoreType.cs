/// <summary>
/// Enumerates nine store variants, with Main as the zero default value.
/// </summary>
public enum FlurryStoreType
{
	Main,
	Mini,
	Specialoffer,
	NoStar,
	RequestTickets,
	RequestDanceMoves,
	SemesterLock,
	PerformanceLock,
	Specialoffer_SemesterEnd
}
