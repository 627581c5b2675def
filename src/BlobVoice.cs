using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Every clip name in the groups is rewritten to folder plus name at Awake, so the arrays must not
/// be re-read as raw names afterwards.
/// </summary>
public class BlobVoice : SingleBehaviour<BlobVoice> {

    public string folder = "voices/name/";

    //I happy sound
    public string[] happy;
    //This sounds when a blob bumps into you
    public string[] hit;
    //When the player presse it
    public string[] pickedUp;
    //When the blob is goign to attack!
    public string[] anticipation;

    public string[] tickle;

    AudioSource lastSource;
    string lastSound;

    bool started;

    [HideInInspector]
    public float mainPitch = 1f;

//name stuff
    string symbol = string.Empty;
    AudioSource symbolSource;
    AudioClip symbolClip;

// AWAKE AND SETTERS***************************************************************************
	void Awake () {

        // Renaming in Awake means the prefix is added once per instance.
        this.name =  "Voice "+this.name; //To differentiate from the audiomanager

        //Convert all the paths, pre-load them.
		ConvertToPathAndPreload(happy);
        ConvertToPathAndPreload(hit);
        ConvertToPathAndPreload(pickedUp);
        ConvertToPathAndPreload(anticipation);
        ConvertToPathAndPreload(tickle);

        //Give me a source for the name, or hte name won't play!
        symbolSource = this.gameObject.GetComponent<AudioSource>();
        if(symbolSource == null){
            symbolSource = this.gameObject.AddComponent<AudioSource>();
        }
        symbolSource.playOnAwake = false;
	}

    /// <summary>
    /// Loads the name clip now so SayName can play it without a lookup.
    /// </summary>
    public void SetSymbol(string sym, bool noNameSound){
        //Store the symbol
        if(noNameSound){

            symbol = string.Empty;
            if(!pickedUp[0].Contains(folder))
                symbol = folder;

            symbol += pickedUp[0];

            // The final value is always the bare first pickedUp entry, already folder-prefixed by
            // Awake; needs a non-empty pickedUp.
            symbol = pickedUp[0];
        }else{
            symbol = "voices/symbolNames/" +sym;
        }

        //Create the clip from the string, and set the audio source to have that clip ready.
        symbolSource.clip = null;
        // Loaded directly, not through the manager's pool.
        symbolClip = Resources.Load("Audio/"+symbol) as AudioClip;
        symbolSource.clip = symbolClip;
    }

    void OnDestroy(){
        KillLastSoruce();
    }

// SCRIPT ***************************************************************************

    void ConvertToPathAndPreload(string[] soundGroup){
        for(int i = 0; i< soundGroup.Length; i++ ){
            var newName = folder + soundGroup[i];
            soundGroup[i] = newName;
            AudioManager.PreLoad(newName);
        }
    }

    //Plays a happy sound.
    public void Happy(){
        PlayFrom(happy);
    }

    public void Hit(){
        PlayFrom(hit);
    }

    public void PickedUp(){
        PlayFrom(pickedUp);
    }

    public void Anticipation(){
        PlayFrom(anticipation);
    }

    public void  Tickle(){
        PlayFrom(tickle);
    }

    // NAMEZ ****************************************************************************************

    public AudioClip SayName(){
        symbolSource.pitch = mainPitch;
        symbolSource.Play();
        return symbolClip;
    }

    //What is being called when a muliple block group is formed.
    public void SayMiniName(float distanceFromCamera, float size){
		// Volume is 1 up to 31 units from the camera, then falls to 0 at 33; at 32 it is 0.5.
		float valueFromCamera = 1f-Mathf.Clamp01((distanceFromCamera - 31f)/2f);

        // Bigger groups lower the pitch: size 2.6 gives 1.2 less.
        float smallerPitch = (size-1.6f) * 1.2f;

       //Just stopin the last sound, if the pooled source still holds it
        if(lastSource!= null && lastSource.clip == AudioManager.GetClip(lastSound))
            lastSource.Stop();

        lastSound = symbol;
        // Pitch ranges from mainPitch+1.5 to +1.9, minus the size term, at half the camera volume.
        lastSource = AudioManager.Play(symbol, mainPitch+1.5f + UnityEngine.Random.value*0.4f-smallerPitch, valueFromCamera*0.5f);
    }

// *************************************************************************

    //Helpers
    void PlayFrom(string[] soundGroup){
        // Throws on an empty group.
        var selectedSound = soundGroup[UnityEngine.Random.Range(0,soundGroup.Length)];
        Play(selectedSound);
    }

    void Play(string sound){
        KillLastSoruce();

        lastSound = sound;
        // Pitch varies within 0.1 of mainPitch, at half volume.
        lastSource = AudioManager.Play(sound, mainPitch - 0.1f + UnityEngine.Random.value*0.2f, 0.5f);
    }

    void KillLastSoruce(){
        // Stops only if the pooled source still holds our clip; once another sound took that slot
        // it is left alone.
        if(lastSource != null && lastSource.clip == AudioManager.GetClip(lastSound))
            lastSource.Stop();

        lastSource = null;

        symbolSource.Stop();
    }

    //Helpers for the inspector!
    public string GetSymbolPath(){
        return symbol;
    }
}
