/*
 * Starts up the app. It initialises logging, picks an intro movie by screen size, starts the app
 * through Facade, plays the movie and then loads the title screen.
 */
using UnityEngine;
using MelreDor;

public class IntroController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		LogHandler.Init();
		string introMovieName = "IntroMovie_low.mp4";
		// Both dimensions must reach a tier. For example, 720x1280 fails the first test on width
		// but passes the second, so it gets the mid movie.
		if(Screen.width >= 854 && Screen.height >= 1280)
		{
			introMovieName = "IntroMovie.mp4";
		}
		else if(Screen.width >= 600 && Screen.height >= 960)
		{
			introMovieName = "IntroMovie_mid.mp4";
		}
	
		Facade.OnApplicationStart();

		Facade.PlayIntroMovie(introMovieName);

		Application.LoadLevel("TitleScreen");
	}
}
