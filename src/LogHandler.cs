using MelreDor;

/// <summary>
/// Starts the services' logging once per process, with the services' version.
/// </summary>
public static class LogHandler
{
	static bool initialized;
	
	public static void Init()
	{
		if (initialized) return;
		initialized = true;
		DebugUtil.Log("version " + Version.Current);
	}
}
