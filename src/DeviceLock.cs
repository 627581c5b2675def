/*
 * Deactivates its GameObject on Awake when the assigned filter has not passed.
 */
using UnityEngine;

public class DeviceLock : MonoBehaviour
{
	public DeviceLockFilter LockFilter;
	void Awake ()
	{
		if(!LockFilter.Passed){
			gameObject.SetActive(false);
		}
	}
}
