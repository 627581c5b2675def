using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Creates itself on first static use if none is in the scene, and survives scene loads. Any static
/// call before Awake runs builds a fresh object.
/// </summary>
public class AudioManager : MonoBehaviour{

    private const string resourcesPath = "Audio/";

    private const int numberOfSources = 8;
    private const int numberOf3DSources = 5;

    public string music;

    public bool use3DSources;

    public Dictionary<string, AudioClip> clipPool;

    AudioSource[] sources;

    int currentSource;

    GameObject[] sources3D;
    int current3DSource;
    AudioSource musicSource;
    public float musicVolume = 0.8f;

    private static AudioManager _instance = null;
    private static AudioManager instance {
        get {
            // Unity's overloaded null check also treats a destroyed instance as null, so a new
            // manager is created after one is torn down.
            if(_instance == null ){
                var gob = new GameObject("AudioManager");
                _instance = gob.AddComponent<AudioManager>();
            }
            return _instance;
        }
    }

    void OnDestroy(){
        if(_instance == this) _instance = null;
    }

    void Awake () {
        // A second manager keeps its component but skips all setup, so its sources and pool stay
        // null.
        if(_instance != null ){
            Debug.LogError("THERE IS ALLREADY AN AUDIO MANGAER!!! THIS IS NOT SUPOSE TO HAPPEN!!! DELETE ALL INSTANCES OF AUDIO MANAGER");
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        //Create all the audio sources
        sources = GetComponents<AudioSource>();
        // AudioSources already on the object are reused as the effect pool; eight are added only
        // when none exist. The music source is added afterwards, so it is never part of this pool.
        if(sources == null || sources.Length == 0){
            sources = new AudioSource[numberOfSources];
            for(int i = 0; i < numberOfSources; i++){
                sources[i] = gameObject.AddComponent<AudioSource>();
            }
        }

        //Create sources for the music.
        musicSource = gameObject.AddComponent<AudioSource>();

        musicSource.volume = musicVolume;
        musicSource.loop = true;


        // Read in Awake, so the flag must be set in the inspector before the object wakes; setting
        // it later adds no 3D sources.
        if(use3DSources) Add3DSources();

        //Filled when a clip is played.
        clipPool = new Dictionary<string, AudioClip>();
    }

    //Just once, while awaking
    private void Add3DSources(){
        sources3D = new GameObject[numberOf3DSources];
        for(int i = 0; i< numberOf3DSources; i++){
            sources3D[i] = Create3DSourceObject();
        }
    }

    /// <summary>
    /// Linear rolloff reaches silence at 60 units from the attach point.
    /// </summary>
    private GameObject Create3DSourceObject(){
        //Create a gameobject whit the components we need to play audio in 3D sound
        var newGO = new GameObject("3D audio");
        var newAudioSource = newGO.AddComponent<AudioSource>();
        newAudioSource.rolloffMode = AudioRolloffMode.Linear;
        newAudioSource.maxDistance = 60f;
        //Parent it to us.
        newGO.transform.parent = this.transform;

        return newGO;
    }
	// Use this for initialization
	void Start () {
        // With a music name set, looping music starts at Start, after Awake has built the music
        // source.
        if(!string.IsNullOrEmpty(music)) Play(music, true);
	}

    /// Plays the clip in the selected source.
	void PlayClip(string clipName, AudioSource source){
        var clip = GetClip(clipName);
        source.clip = clip;
        source.Play();
    }

	/// Plays a clip with the given parameters onto the source, then the source is forgoten.
	AudioSource PlayAndForget(string clipName, float pitch = 1f, float volume = 1f){
        // Round robin over the pool: the ninth call on eight sources reuses the first, cutting off
        // whatever it still plays.
        var source = sources[currentSource];
        currentSource = (currentSource + 1)%sources.Length;
        source.pitch = pitch;
        source.volume = volume;

        PlayClip(clipName, source);

        return source;
    }

    void PlayMusic(string clipName){
        PlayClip(clipName, musicSource);
    }

	/// <summary>
	/// Only valid when use3DSources was on at Awake; otherwise sources3D is null.
	/// </summary>
	void PlayAndForget3D(string clipName, Transform attachToThis){
        var source = sources3D[current3DSource];

		// A pooled emitter is destroyed along with a parent it was attached to, so it is recreated
		// here.
		if (source == null) {
			source = Create3DSourceObject();
			sources3D[current3DSource] = source;
		}
		// The emitter stays attached to the last target until its slot comes round again, five
		// calls later.
		source.transform.parent = attachToThis;

        current3DSource = (current3DSource+1)%sources3D.Length;

		//The guys audio is the first componet on any 3d emmiter.
		PlayClip(clipName, source.audio);
	}
    /// Loads the clip, so it is ready when we ask for it. Clip is saved in clip pool.
    public void PreLoadClip(string clipName){
        if(!clipPool.ContainsKey(clipName)){
            // A missing resource stores null under the name, so later lookups return null without
            // retrying the load.
            clipPool.Add(clipName, Resources.Load(resourcesPath+clipName) as AudioClip);
        }
    }

    /// Erase the clip pool, forgeting all pre-loaded clips.
    public void ClearClipPool(){
        clipPool.Clear();
        // Replaces the dictionary; references taken to the old one keep the emptied instance.
        clipPool = new Dictionary<string, AudioClip>();
    }

    /// After a certain amoun ttime, plays the clip given.
    void PlayAndForgetWhitDelay(string clipName, float delay){
        StartCoroutine(PlayAndForgetWhitDelayCoroutine(clipName, delay));
    }
    private IEnumerator PlayAndForgetWhitDelayCoroutine(string clipName, float delay){
        //I think the delay is affected by time scale! Watch out!
        yield return new WaitForSeconds(delay);
        PlayAndForget(clipName);

    }
    ///Check if the source is playing when the clip loaded in that source is what we think it should be?
    bool IsSourcePlayingClip(AudioSource source, string clipName){
        // Throws if the name was never loaded into the pool.
        return source.clip == clipPool[clipName] && source.isPlaying;
    }

    //Statics
    ///Plays the clip whit the given parameters
    public static AudioSource Play(string clipName, float pitch, float volume = 1f){
        // Returns the pooled source so callers can stop it, but the source is reused once the pool
        // wraps.
        return instance.PlayAndForget(clipName, pitch, volume);
    }

    ///Plays the clip, as music or as a normal sound
    public static void Play(string clipName, bool music = false){
        if(music) instance.PlayMusic(clipName);
        else instance.PlayAndForget(clipName);
    }

    ///After a ccertain amount of time,  plays the given audio clip with the given parameters
    public static void PlayWithDelay(string clipName, float delay){
        instance.PlayAndForgetWhitDelay(clipName, delay);
    }

    ///Plays the clip whit the given parameters, and sets it to position to a gameobject( It becomes the game object parent).
    public static void Play3D (string clipName, Transform attachToThis){
        instance.PlayAndForget3D(clipName, attachToThis);
    }

    public static void PreLoad(string clipName){
        instance.PreLoadClip(clipName);
    }
    /// <summary>
    ///  Erases all the clips loaded.
    /// </summary>
    public static void Clear(){
        instance.ClearClipPool();
    }
    public static bool IsSourcePlaying(AudioSource source, string clipName){
        return instance.IsSourcePlayingClip(source, clipName);
    }
    public static AudioClip GetClip(string clipName){
        return instance._GetClip(clipName);
    }

    /// <summary>
    /// Loads lazily and caches the result, including a null from a failed load.
    /// </summary>
    private AudioClip _GetClip(string clipName){
        AudioClip output = null;
        if(clipPool.ContainsKey(clipName)){
            output = clipPool[clipName];
        }
        else{
            output = Resources.Load(resourcesPath+clipName) as AudioClip;
            clipPool.Add(clipName, output);
        }

        return output;
    }

    internal static string GetClipName (string clipName) {
        return _GetClipName(clipName);
    }

    private static string _GetClipName(string clipName){
        return resourcesPath + clipName;
    }
}
