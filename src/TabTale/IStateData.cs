namespace TabTale
{
	/// <summary>
	/// Data kept by a StateModel; GetStateName names the file it is saved in.
	/// </summary>
	public interface IStateData
	{
		string GetStateName();
		string ToLogString();
	}
}
