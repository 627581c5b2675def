using UnityEngine;

/// <summary>
/// The blob's face: made from the element's FacePrefab as a child of the blob, turned and scaled
/// with it, and playing the clip of its state (the BlobFaceState names: Idle, Hit, Drag, Name, Evo,
/// Popup, and Frezz while frozen). Sounds come from the element's BlobVoice.
/// </summary>
public class BlobFaceController : SingleBehaviour<BlobFaceController>
{
	[HideInInspector]
	public Animation BlobFaceAnimation;
	[HideInInspector]
	public bool Evolveing;
	[HideInInspector]
	public bool DragIsTickeling;
	[HideInInspector]
	public bool Happy;
	[HideInInspector]
	public bool Ticklish;
	[HideInInspector]
	public float Scale = 1;
	
	private GameObject face;
	private Vector3 faceScale = Vector3.one;
	private BlobVoice voice;
	private BlobFaceState state = BlobFaceState.None;
	private float stateTimer;
	private bool frozen;
	private bool wasHappy;
	private float tickleTimer;
	
	public void ApplyNewFace(GameObject facePrefab, BlobDescription description)
	{
		if (face != null) Destroy(face);
		face = null;
		BlobFaceAnimation = null;
		frozen = false;
		state = BlobFaceState.None;
		// An element without a face prefab shows no face.
		if (facePrefab == null) return;
		
		face = (GameObject)Instantiate(facePrefab);
		faceScale = face.transform.localScale;
		face.transform.parent = transform;
		face.transform.localPosition = new Vector3(0, description.FaceOffsetY, face.transform.localPosition.z);
		BlobFaceAnimation = face.animation;
		SetState(BlobFaceState.Idle);
	}
	
	public void ReloadVoice()
	{
		voice = SingleBehaviour<BlobVoice>.Instance;
	}
	
	/// <summary>
	/// Turns the face to the given angle in degrees, in the blob's frame.
	/// </summary>
	public void SetAngle(float angle)
	{
		if (face == null) return;
		face.transform.localEulerAngles = new Vector3(0, 0, angle);
	}
	
	public Transform GetFaceTransform()
	{
		return face != null ? face.transform : null;
	}
	
	public void SayMyName()
	{
		if (voice != null) voice.SayName();
		SetState(BlobFaceState.Name);
	}
	
	/// <summary>
	/// Says the name through another source, keeping the voice's pitch.
	/// </summary>
	public void SayMyName(AudioSource source)
	{
		if (voice != null)
		{
			source.clip = Resources.Load("Audio/" + voice.GetSymbolPath()) as AudioClip;
			source.pitch = voice.mainPitch;
			source.Play();
		}
		SetState(BlobFaceState.Name);
	}
	
	public void Hit()
	{
		if (voice != null) voice.Hit();
		SetState(BlobFaceState.Hit);
	}
	
	/// <summary>
	/// The face after an evolution; a first evolution of the element is cheered.
	/// </summary>
	public void Popup(bool firstTime)
	{
		if (voice != null && firstTime) voice.Happy();
		SetState(BlobFaceState.Popup);
	}
	
	public void Frezz()
	{
		frozen = true;
		PlayClip("Frezz");
	}
	
	/// <summary>
	/// Holds the clip at the given time, for a posed picture.
	/// </summary>
	public void ForcePlayAnimationAtTime(string clip, float time)
	{
		if (BlobFaceAnimation == null || BlobFaceAnimation[clip] == null) return;
		BlobFaceAnimation.Play(clip);
		BlobFaceAnimation[clip].time = time;
		BlobFaceAnimation[clip].speed = 0;
	}
	
	void SetState(BlobFaceState newState)
	{
		if (frozen) return;
		state = newState;
		AnimationClip clip = BlobFaceAnimation != null ? BlobFaceAnimation.GetClip(newState.ToString()) : null;
		stateTimer = clip != null ? clip.length : 1f;
		PlayClip(newState.ToString());
	}
	
	void PlayClip(string clip)
	{
		if (BlobFaceAnimation != null && BlobFaceAnimation[clip] != null)
		{
			BlobFaceAnimation[clip].speed = 1;
			BlobFaceAnimation.CrossFade(clip, 0.2f);
		}
	}
	
	void Update()
	{
		if (face == null) return;
		face.transform.localScale = faceScale * Scale;
		if (frozen) return;
		
		bool dragging = BlobDrag.Instance != null && BlobDrag.Instance.Draging;
		if (Evolveing)
		{
			if (state != BlobFaceState.Evo) SetState(BlobFaceState.Evo);
		}
		else if (dragging)
		{
			if (state != BlobFaceState.Drag)
			{
				SetState(BlobFaceState.Drag);
				if (voice != null) voice.PickedUp();
			}
			// A tickled blob giggles every second while it is dragged.
			tickleTimer -= Time.deltaTime;
			if ((DragIsTickeling || Ticklish) && tickleTimer <= 0 && voice != null)
			{
				voice.Tickle();
				tickleTimer = 1f;
			}
		}
		else
		{
			stateTimer -= Time.deltaTime;
			if (state == BlobFaceState.Evo || state == BlobFaceState.Drag || stateTimer <= 0 && state != BlobFaceState.Idle)
			{
				SetState(BlobFaceState.Idle);
			}
		}
		
		if (Happy && !wasHappy && voice != null) voice.Happy();
		wasHappy = Happy;
	}
}
