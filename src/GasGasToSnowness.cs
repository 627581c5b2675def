/// <summary>
/// Where a gas blob turns: from this Coldness on it is built as snow, and from this EffectVoltage
/// on as a storm.
/// </summary>
public static class GasGasToSnowness
{
	public static float SnowStart = 50f;
	public static float StormStart = 0.5f;
}
