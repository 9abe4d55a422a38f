/// <summary>
/// On-screen log of the phone flow, written through the DBText overlay.
/// </summary>
public class ACDebug
{
	public static ACDebug instance = new ACDebug();

	public void AddText(string text, bool newLine)
	{
		if (newLine)
			DBText.addLine(text);
		else
			DBText.addText(text);
	}
}
