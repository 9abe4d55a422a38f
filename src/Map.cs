/// <summary>
/// Linear remap of a value from one range to another, without clamping.
/// </summary>
public static class Map
{
	public static float map(float value, float fromLow, float fromHigh, float toLow, float toHigh)
	{
		return toLow + (value - fromLow) * (toHigh - toLow) / (fromHigh - fromLow);
	}
}
