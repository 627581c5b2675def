/*
 * Registers the app's toggle settings with MelreDor.AndroidSettings and warms up all shaders,
 * guarded by a static flag so only the first Awake per process does this; delete_progress is the
 * flag CheckPlayerPrefs reads.
 */
using UnityEngine;

public class ApplicationConfig : MonoBehaviour
{
	public DeviceLockFilter MSAAFilter;

	MelreDor.AndroidSettings.Setting MusicSetting = new MelreDor.AndroidSettings.ToggleSetting("music", true);
	MelreDor.AndroidSettings.Setting DeleteSetting = new MelreDor.AndroidSettings.ToggleAlertSetting("delete_progress", false);
	
	static bool hasRun = false;

	void Awake()
	{
		if(hasRun)
			return;
		MelreDor.AndroidSettings.RegisterSetting(MusicSetting);
		MelreDor.AndroidSettings.RegisterSetting(DeleteSetting);

		// Parents and promo toggles, both defaulting on, are offered only here; otherwise both are
		// stored as 0.
		if (AndroidConfiguration.ShouldShowForParents()) 
		{
			MelreDor.AndroidSettings.RegisterSetting(new MelreDor.AndroidSettings.ToggleSetting(MelreDor.Parents.ParentsPrefsKey, true ));
			MelreDor.AndroidSettings.RegisterSetting(new MelreDor.AndroidSettings.ToggleSetting(MelreDor.Promo.PromoPrefsKey, true ));
		}
		else
		{
			// Make  sure the prefs are initialized.
			PlayerPrefs.SetInt(MelreDor.Parents.ParentsPrefsKey,0);
			PlayerPrefs.SetInt(MelreDor.Promo.PromoPrefsKey,0);
		}
		
		// pre-compile all shaders
		Shader.WarmupAllShaders();

		hasRun = true;
	}
}
