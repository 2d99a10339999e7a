/// <summary>
/// Stores the X and Y position of one tap button, set once in the constructor.
/// </summary>
public class TallenorDanceOneButtonClickData
{
	public float ButtonPosX { get; private set; }

	public float ButtonPosY { get; private set; }

	public TallenorDanceOneButtonClickData(float pButtonPosX, float pButtonPosY)
	{
		ButtonPosX = pButtonPosX;
		ButtonPosY = pButtonPosY;
	}
}
