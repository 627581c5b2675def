/*
 * Drives the spinner scene from SpinWheel.Percent. The spin speed pushes the blob's Motion, throws
 * pooled SpinnerSplat objects for blobs that are not gas, and sets the pitch and volume of the
 * spin and break sounds. A splat moves from splatPool to activeSplats when thrown, and moves back
 * once it has deactivated itself. The back button leads to Congratulations when the last evolution
 * produced a new element, and to Lab otherwise.
 */
using UnityEngine;

public class SpinnerController : MonoBehaviour 
{
	private BlobController bc;
	private SpinWheel spinWheel;
		
	private bool newBlobEvolved = false;
	
	public float activateButtonSpeed = 0.1f;
	
	public float deactivateButtonSpeed = 0.3f;
	public AudioSource spinSound;
	public AudioSource breakSound;
	
	public SpinnerSplat[] SpinnerSplats;
	private System.Collections.Generic.List<SpinnerSplat> splatPool;
	private System.Collections.Generic.List<SpinnerSplat> activeSplats;
	
	void Awake()
	{
		Application.targetFrameRate = 60;
	}
	private BackButton backBtn;
	
	void Start () 
	{
		backBtn = BackButton.Instance;
		backBtn.OnBackButton += OnBackButton;
		bc = BlobController.Instance;
		BlobController.Instance.OnBlobEvo += OnBlobEvo;
		spinWheel = SpinWheel.Instance;
		
		RoomAmbience.SetPlaying(true);
		RoomAmbience.SetVolumeLevel(true);
		
		splatPool = new System.Collections.Generic.List<SpinnerSplat>();
		activeSplats = new System.Collections.Generic.List<SpinnerSplat>();
		foreach(SpinnerSplat ss in SpinnerSplats)
			splatPool.Add(ss);
	}
	
	void OnBackButton()
	{
		if(newBlobEvolved)
		{
			SceneSwitch.Instance.StartFaidOut("Congratulations", Vector3.zero);
			RoomAmbience.SetPlaying(false);
		}
		else
			SceneSwitch.Instance.StartFaidOut("Lab", Vector3.zero);
	}

	private void OnBlobEvo(BlobDescription bd)
	{
		// The flag is true only when the element had not been evolved before. It is also pushed to
		// SceneSwitch when one exists.
		newBlobEvolved = !EvolutionTracker.Instance.ElementHasBeenEvolved(bd.AtomicNumber);
		
		if(SceneSwitch.Instance != null)SceneSwitch.Instance.ForceCongratulations = newBlobEvolved;
	}
	
	private float lastSpin;
	private float splatTime;
	
	void Update () 
	{
		// Motion moves toward Percent*100 at 30 units per second. It is left unchanged while the
		// wheel is at 0.
		if(spinWheel.Percent != 0)
			bc.StatusData.Motion = Mathf.MoveTowards(bc.StatusData.Motion, spinWheel.Percent*100, 30*Time.deltaTime);
		
		if(bc.MainDescription.ShapeType != BlobShapeType.GAS)
		{
			
			bool cooldown = true;
			if (spinWheel.Percent >= 0.4f)
			{
				// Keeps throwing while the speed has not fallen more than 0.2 since the last
				// frame, or while it is at full speed. Otherwise cooldown stays true and the
				// active splats start fading.
				if(lastSpin-0.2f < spinWheel.Percent || spinWheel.Percent == 1)
				{
					// The timer drains in proportion to speed. At Percent 1, throws come every 0.2
					// to 0.8 s; at 0.5 they come half as often.
					splatTime -= Time.deltaTime*(spinWheel.Percent);
										
					if(splatTime < 0)
					{
						print(splatPool.Count);
						splatTime = Random.RandomRange(0.2f, 0.8f);
						// When the pool is empty nothing is thrown, but the timer has still been
						// reset.
						if(splatPool.Count != 0)
						{
							int index = Random.RandomRange(0, splatPool.Count);
							SpinnerSplat ss = splatPool[index];
							splatPool.Remove(ss);
							activeSplats.Add(ss);
							
							ss.Color = bc.MainDescription.BlobColor;	
							ss.Wet = bc.MainDescription.Wet;
							
							ss.Setup();
							
							ss.gameObject.SetActive(true);
						}
					}
					cooldown = false;
				}
			}
			// Finished splats are gathered first, because removing them from activeSplats inside
			// its own foreach would break the enumeration.
			System.Collections.Generic.List<SpinnerSplat> readd = new System.Collections.Generic.List<SpinnerSplat>();
			foreach(SpinnerSplat ss in activeSplats)
			{
				ss.CoolDown = cooldown;
				
				if(!ss.gameObject.activeSelf)
				{
					readd.Add( ss);
				}
			}
			
			foreach(SpinnerSplat ss in readd)
			{
				activeSplats.Remove(ss);
				splatPool.Add(ss);
			}
			
			lastSpin = spinWheel.Percent;
		}
		
		if(spinWheel.Percent <= 0.05f)
		{
			spinSound.Stop();
		}
		else
		{
			if(!spinSound.isPlaying)
			{
				spinSound.volume = 0;
				spinSound.Play();
			}

		}
		
		if(spinSound.isPlaying)
		{
			
			// Pitch rises by 1 per second up to 0.95+2.05*Percent; for example, Percent 0.5 gives
			// a cap of 1.975. If the cap drops, Min lowers the pitch at once.
			float max = 0.95f+spinWheel.Percent*2.05f;
			
			spinSound.pitch = Mathf.Min(max, spinSound.pitch + Time.deltaTime);
			
			// Volume is 0 at Percent 0.05 and rises linearly with speed.
			spinSound.volume = (spinWheel.Percent-0.05f)*1.1f;
		}
		
		if(spinWheel.isBreaking)
		{
			if(!breakSound.isPlaying)
			{
				breakSound.Play();
				// Each time the break sound starts, it begins at a random point within its first
				// second.
				breakSound.time = UnityEngine.Random.value;
			}
		}
		else
		{
			breakSound.Stop();
		}
		
		if(breakSound.isPlaying)
		{
			breakSound.pitch = 0.9f + spinWheel.Percent * 0.2f;
			breakSound.volume = Mathf.Min(0.3f + spinWheel.Percent, 1) * 0.5f;
		}
	}
}
