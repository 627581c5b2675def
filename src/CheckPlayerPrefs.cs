/*
 * On start and each resume, handles a pending delete_progress request by resetting
 * EvolutionTracker and clearing the flag.
 */
using UnityEngine;

public class CheckPlayerPrefs : MonoBehaviour
{
	void Start()
	{
		CheckPrefs();
	}

	void OnApplicationPause(bool pause)
	{
		if(!pause)
			CheckPrefs();
	}

	void CheckPrefs()
	{
		// Without a tracker, the flag stays set for the next check.
		if(PlayerPrefs.GetInt("delete_progress") != 0 && EvolutionTracker.Instance != null)
		{
			EvolutionTracker.Instance.Reset();
			PlayerPrefs.SetInt("delete_progress", 0);
			
			BlobController.savedMainDescription = null;
		}
	}
	
}
