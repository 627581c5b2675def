using System;
using MelreDor;

/// <summary>
/// The parental gate: a question on the device's screen that only a grown-up should pass. The
/// answer comes back once, from the main loop.
/// </summary>
public static class ParentalLock
{
	public static bool visible;
	
	public static void Show(Action<bool> onAnswer)
	{
		visible = true;
		Controller.Instance.Native.ShowParentalGate(delegate(bool success) {
			visible = false;
			onAnswer(success);
		});
	}
}
