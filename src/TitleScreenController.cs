/*
 * Runs the title screen: starts or stops music from the "music" preference, fades in from white,
 * and waits for both the camera intro and the banner before showing the extra GUI. The play button
 * is hooked up only after its intro ends; pressing it, or Escape, fades out toward "Lab" or
 * "Quit". Music volume eases each frame toward the banner's target when a banner exists.
 */
using UnityEngine;
using GalleRex;
using SelnoNor;

public class TitleScreenController : MonoBehaviour {
	
	public STColliderButton PlayButtonBtn;
	
	private bool showTelvelixNews;
	
	private TitleCamera cam;
	
	private bool quiting = false;
	
	private bool introDone = false;
	
	private bool playMusic;
	private AudioSource _musicSource;
	private float _musicOriginalVolume;
	private BannerController _bannerController;
	
	private bool _isCameraIntroDone;
	private bool _isBannerDone;
	private float _showBannerTimer = 0.7f;
	private bool _isPendingToShowGrowTool = true;

	void Awake()
	{
		LogHandler.Init();
		Application.targetFrameRate = 60;
	}


	void Start()
	{
		// Music defaults to on when no "music" preference exists; any nonzero value means on.
		playMusic = !PlayerPrefs.HasKey("music") || (PlayerPrefs.HasKey("music") && (PlayerPrefs.GetInt("music") != 0));
		
		_musicSource = GetComponent<AudioSource>();
		// Recorded either way, so music turned on at resume fades to it.
		_musicOriginalVolume = _musicSource.volume;

		if (!playMusic)
        {
			_musicSource.Stop();
			_musicSource.enabled = false;
		}
		else
		{
			_musicSource.Play();
		}

		ScreenFade.Instance.StartFadeIn(Color.white);
		cam = TitleCamera.Instance;
		
		PlayButton.Instance.introDelay = 2.8f;
		PlayButton.Instance.OnPlayButtonIntroDone += OnPlayButtonIntroDone;
		cam.OnIntroDone += OnCamIntroDone;
		introDone = false;
		AudioManager.PreLoad("play");
	}
	
	void Update()
	{
		if(introDone && Input.GetKeyDown(KeyCode.Escape) && !MelreDor.Facade.IsParentalLockVisible() && (BannerController.Instance == null || !BannerController.Instance.IsShowingFullScreen())) {
			audio.Stop();
			
			PlayButton.Instance.Inactivate();
			Quit("Quit");
		}
		
		if(_showBannerTimer > 0)
		{
			_showBannerTimer -= Time.deltaTime;
			// Runs once: after about 0.7 seconds the timer drops below zero and stops counting.
			if(_showBannerTimer < 0) ShowBanner();
		}
		
		// Needs both the banner and the camera intro to be done; the pending flag keeps this to a
		// single call.
		if( _isBannerDone && _isCameraIntroDone && _isPendingToShowGrowTool ) 
		{
			_isPendingToShowGrowTool = false;
			MelreDor.Facade.ShowGUI(true, false); 
		}
		
		_bannerController = BannerController.Instance;
		float volume = _musicOriginalVolume;
		if(_bannerController != null)
			volume = _bannerController.GetMasterVolumeTarget();
		// Closes a fraction of about 2 × deltaTime of the gap each frame, so volume changes fade
		// rather than jump.
		_musicSource.volume = Mathf.Lerp(_musicSource.volume, volume, Time.deltaTime * 2);
	}
	
	private void OnPlayButtonIntroDone()
	{
		introDone = true;
		PlayButtonBtn.OnSTColliderButtonRelease += OnPlayButton;
	}
	
	private void ShowBanner()
	{
		_bannerController = BannerController.Instance;
		if(_bannerController != null)
		{
			_bannerController.ShowGUI(OnBannerClosed);
		}
		else
		{
			_isBannerDone = true;
		}
	}
		
	
	private void OnBannerClosed() 
	{
		// Late callbacks after a scene change has begun are ignored so the GUI is not shown during
		// the fade-out.
		if(quiting) return;
		_isBannerDone = true;
	}
	
	private void OnCamIntroDone() 
	{
		if(quiting) return;
		_isCameraIntroDone = true;
	}
	
	private void OnPlayButton(STColliderButton button) 
	{			
		if(ParentalLock.visible)
			return;
		
		foreach(GalleRex.TitleEyeController te in GalleRex.TitleEyeController.Instances){
			te.Surprise();
		}
		PlayButton.Instance.Inactivate();
		Quit("Lab");
		audio.Stop();
		AudioManager.Play("play", false);
	}
	
	/// <summary>
	/// Unhooks the camera and button handlers so later presses do nothing, hides the banner and
	/// GUI, then fades to black toward the given scene.
	/// </summary>
	private void Quit(string sceneName) {
		quiting = true;
		cam.OnIntroDone -= OnCamIntroDone;
		PlayButtonBtn.OnSTColliderButtonRelease -= OnPlayButton;
		
		if(_bannerController != null)
		{
			_bannerController.HideGUI();
		}
		MelreDor.Facade.HideGUI(true);
		
		ScreenFade.Instance.StartFadeOut(sceneName, Color.black);
	}

	/// <summary>
	/// On resume, rereads the preference in case it changed while paused and starts or stops the
	/// music only when the setting flipped.
	/// </summary>
	private void OnApplicationPause(bool pause) {
		if (!pause) {
			bool playMusic = !PlayerPrefs.HasKey("music") || (PlayerPrefs.HasKey("music") && (PlayerPrefs.GetInt("music") != 0));

			AudioSource musicSource = GetComponent<AudioSource>();
			if (this.playMusic && !playMusic) {
				musicSource.Stop();
				musicSource.enabled = false;
			}
			else if (!this.playMusic && playMusic) {
				musicSource.enabled = true;
				musicSource.Play();				
			}
			this.playMusic = playMusic;
		}
	}
}
