using MelreDor;

public static class AndroidConfiguration
{
	/// <summary>
	/// Whether the device's build shows the for-parents section (and with it the promo toggle).
	/// </summary>
	public static bool ShouldShowForParents()
	{
		return Native.Device.ForParentsAvailable;
	}
}
