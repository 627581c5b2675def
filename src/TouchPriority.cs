using UnityEngine;

/// <summary>
/// Defines the access priority for touches, in ascending order:
/// GUI;
/// Tools;
/// Chart;
/// Toys;
/// Blob;
/// 
/// This makes sure no lower classes "steal" touches away from higher classes.
/// </summary>
public class TouchPriority
{
	public static int GUI = 0;
	public static int Tools = 10;
	public static int PulldownChart = 20;
	public static int Toys = 30;
	public static int Blob = 40;
	
	/// <summary>
	/// SimplyTouch serves the larger value first, so MaxValue and MinValue bound every level.
	/// </summary>
	public static int Highest = int.MaxValue;
	public static int Lowest = int.MinValue;
}
