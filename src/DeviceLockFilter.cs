/*
 * Asset holding device conditions; OnEnable evaluates them once and caches the result in Passed,
 * which DeviceLock reads on Awake.
 */
using UnityEngine;

public class DeviceLockFilter : ScriptableObject
{
	[InspectorNote("iOS", "")]
	public bool _iOS;
	[EnumMask(typeof(iPhoneGeneration))]
	public int ExcludeDevices = 0;
	[InspectorNote("Android", "")]
	public bool _Android;
	[InspectorNote("General", "")]
	public bool _General;
	[IntList(new string[]{"Off", "1024", "2048", "4096"}, new int[]{-1, 1024, 2048, 4096})]
	public int MinMaximumTextureSize = -1;

	bool passed;
	[HideInInspector]
	public bool Passed{get{return passed;}}

	void OnEnable(){
		passed = Evaluate();
	}

	bool Evaluate (){

		// A value of -1 means Off; a minimum of 2048 fails on a device reporting a maximum of
		// 1024.
		if(MinMaximumTextureSize != -1 && NativeGL.GetMaxTextureSize()<MinMaximumTextureSize) return false;

		return true;
	}
}
