/*
 * Sets a static device performance level once in Awake, from a stored override, a fixed list of
 * device model names, or total memory, then switches to the High quality level unless the matched
 * model keeps AA off. TurnOnAA and TurnAAOff pick quality levels by name, so they change nothing
 * when the project has no level called High or Low.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidAA : MonoBehaviour {
	public enum Device_Performance {
		Crap,
		Low,
		Medium,
		High
	}
	/// <summary>
	/// Awake detects this when no forced level is stored; otherwise it takes the stored level.
	/// </summary>
	public static Device_Performance DeviceLevel = Device_Performance.High;
	static Dictionary<string, int> lc;
	
	void Awake () {

		int forcedDeviceLevel = PlayerPrefs.GetInt("forcedDeviceLevel", -1);
		bool forceAA = PlayerPrefs.GetInt("force_aa", 0) == 1;
		bool forceAAOff = false;
		// -1 means no forced level is saved. Any other value is taken as the level, skipping
		// detection, and AA is then turned on.
		if(forcedDeviceLevel == -1) {
			// Models listed here skip the memory heuristic; those setting forceAAOff also skip
			// TurnOnAA.
			switch(SystemInfo.deviceModel) {
			case "Amazon KFAPWA":
				DeviceLevel = Device_Performance.High;
				break;
			case "Amazon KFAPWI":
				DeviceLevel = Device_Performance.High;
				break;
			case "Amazon KFJWI":
				DeviceLevel = Device_Performance.High;
				break;
			case "Amazon KFJWA":
				DeviceLevel = Device_Performance.High;
				break;
			case "Amazon KFOT":
				DeviceLevel = Device_Performance.High;
				forceAAOff = true;
				break;
			case "Amazon KFTT":
				DeviceLevel = Device_Performance.Medium;
				forceAAOff = true;
				break;
			case "Amazon Kindle Fire":
				DeviceLevel = Device_Performance.Medium;
				forceAAOff = true;
				break;
			case "HTC HTC Desire X":	
				DeviceLevel = Device_Performance.Medium;
				forceAAOff = true;
				break;
			case "LGE LG-P700":
				DeviceLevel = Device_Performance.Low;
				break;
			case "motorola DROID RAZR HD":
				DeviceLevel = Device_Performance.High;
				break;
			case "samsung GT-I8190":
				DeviceLevel = Device_Performance.Medium;
				forceAAOff = true;
				break;
			case "samsung GT-I9300":
				DeviceLevel = Device_Performance.High;
				break;
			case "samsung GT-N8020":
				DeviceLevel = Device_Performance.High;
				break;
			case "samsung SHV-E250S":
				DeviceLevel = Device_Performance.High;
				break;
			case "samsung GT-I8160":
				DeviceLevel = Device_Performance.Medium;
				break;
			case "samsung SM-T2105":
				DeviceLevel = Device_Performance.Medium;
				forceAAOff = true;
				break;
			default:
				// System plus graphics memory in megabytes, e.g. 512 + 128 = 640 falls in the
				// Medium band, while totals from 300 to 450 inclusive land in Low.
				int overallMemorySize = SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize;
				
				if(overallMemorySize > 700) {
					DeviceLevel = Device_Performance.High;
				} else if (overallMemorySize > 450) {
					DeviceLevel = Device_Performance.Medium;
				} else if(overallMemorySize < 300) {
					DeviceLevel = Device_Performance.Crap;
				} else {
					DeviceLevel = Device_Performance.Low;
				}
				break;
			}
		} else {
			// Stored values 0 to 3 map to Crap through High in declaration order.
			DeviceLevel = (Device_Performance)forcedDeviceLevel;
		}
		if(!forceAAOff)
		{
			TurnOnAA();
		}
	}
	
	public void TurnOnAA()
	{
		// Any nonzero AA setting in the current level counts as already on and leaves the level
		// untouched.
		if (QualitySettings.antiAliasing != 0)
			return;
		foreach (string qualityLevel in QualitySettings.names) {
			if (qualityLevel == "High") {
				int index = System.Array.IndexOf (QualitySettings.names, "High");
				
				if(QualitySettings.GetQualityLevel () != index) {

					// True applies expensive changes, such as AA, at once.
					QualitySettings.SetQualityLevel(index, true);	
				}
			}
		}
	}
	
	public void TurnAAOff()
	{
		foreach (string qualityLevel in QualitySettings.names) {
			if (qualityLevel == "Low") {
				int index = System.Array.IndexOf(QualitySettings.names, "Low");
				if(QualitySettings.GetQualityLevel () != index) {
				
					// Passes false, so expensive changes are not applied immediately, unlike
					// TurnOnAA.
					QualitySettings.SetQualityLevel(index, false);	
				}
			}
		}
	}
}
