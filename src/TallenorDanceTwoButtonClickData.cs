/// <summary>
/// Stores the positions of both buttons of a double tap as two X/Y pairs, set only by the
/// constructor because the setters are private.
/// </summary>
public class TallenorDanceTwoButtonClickData
{
	public float Button1PosX { get; private set; }

	public float Button1PosY { get; private set; }

	public float Button2PosX { get; private set; }

	public float Button2PosY { get; private set; }

	public TallenorDanceTwoButtonClickData(float pButton1PosX, float pButton1PosY, float pButton2PosX, float pButton2PosY)
	{
		Button1PosX = pButton1PosX;
		Button1PosY = pButton1PosY;
		Button2PosX = pButton2PosX;
		Button2PosY = pButton2PosY;
	}
}
