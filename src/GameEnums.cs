/// <summary>
/// Declares a four-float easing delegate and the touch states Press, Hold, Release and
/// ForceRelease.
/// </summary>
public delegate float EaseDelegate(float t, float b, float c, float d);


public enum STTouchState
{
	Press,
	Hold,
	Release,
	ForceRelease
}
