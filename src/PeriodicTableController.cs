/*
 * Caps the frame rate and connects the back button and the table camera's arrival event. Pressing
 * back sets the skip-fade and pulled-down flags, sends both cameras and the grid handler out of
 * the scene, fades the music and records the leaving time.
 */
using UnityEngine;

public class PeriodicTableController : MonoBehaviour
{
	
	#region public fields
	public BlobCamera BlobCamera;
	public PeriodicTableCamera PeriodicTableCamera;
	
	#endregion
	
	#region main methods
	private void Start()
	{
		Application.targetFrameRate = 60;

		SingleBehaviour<BackButton>.Instance.OnBackButton += OnBackButton;
		this.PeriodicTableCamera.OnReachedTarget += OnReachedPeriodicTableCameraTarget;
	}

	#endregion
	
	#region event handle methods
	private void OnReachedPeriodicTableCameraTarget(bool leavingScene)
	{
		// The event fires both on arrival and on leaving, and the blob camera enters only on
		// arrival.
		if (leavingScene == false) this.BlobCamera.EnterScene();
	}

	private void OnBackButton()
	{
		SceneSwitch.SkipNextFadeIn = true;
		PulldownChart.StartPulledDown = true;
		this.PeriodicTableCamera.LeaveScene();
		this.BlobCamera.LeaveScene();
		GridComponentsHandler.Instance.LeaveScene();
		SingleBehaviour<ContinuousMusicPlayer>.Instance.FadeOut();
		ScreenHandle.LeftPeriodicTableTime = Time.time;
	}
	#endregion
	
	private void OnDestroy()
	{
		this.PeriodicTableCamera.OnReachedTarget -= OnReachedPeriodicTableCameraTarget;
	}
}
