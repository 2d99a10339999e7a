namespace TabTale
{
	/// <summary>Whether a modal is shown over a dimming mask.</summary>
	public enum IModalMaskType
	{
		NonMasked,
		Masked
	}
}
