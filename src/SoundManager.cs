using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager instance = null;					


    
    public AudioSource efxSource;                   //Drag a reference to the audio source which will play the sound effects.
    public AudioSource musicSource;                 //Drag a reference to the audio source which will play the music.
    public AudioSource StepsSource;
    public AudioClip DoorOpen;
    public AudioClip DoorClose;
    public AudioClip Ressurect;
    public AudioClip DischargeText;
    public AudioClip DischargeBtns;
    public AudioClip Win;
    public AudioClip PickUp;
    public AudioClip Play;
    public AudioClip Recolor;
    public AudioClip StoryTeller;
    public AudioClip[] Steps;
    public bool IsMute {
         get
         {
             return PlayerPrefs.GetInt(PrefsTags.MUTE, 0) == 1;
         }
        private set
        {
            PlayerPrefs.SetInt(PrefsTags.MUTE, value ? 1 : 0);
        }
     }
    
    public float lowPitchRange = 0.6f;
	public float highPitchRange = 0.8f;
	
	void Awake () 
	{
		//Check if there is already an instance of SoundManager
		if (instance == null)
			//if not, set it to this.
			instance = this;

		//If instance already exists:
		else if (instance != this)
			//Destroy this, this enforces our singleton pattern so there can only be one instance of SoundManager.
			Destroy (gameObject);

		//Set SoundManager to DontDestroyOnLoad so that it won't be destroyed when reloading our scene.
		DontDestroyOnLoad (gameObject);
	    MuteOnOff(IsMute);
	}

    private void Start()
    {
        
    }
    
    public bool Mute()
    {
        IsMute = !IsMute;
        MuteOnOff(IsMute);
        return IsMute;
    }
    
    private void MuteOnOff(bool state)
    {
        efxSource.mute = state;
        musicSource.mute = state;
        StepsSource.mute = state;
    }
	
	//Used to play single sound clips.
	public void PlaySingle(AudioClipSfxEnum clip)
	{
        switch (clip) 
        {
            
            case AudioClipSfxEnum.Play:
                efxSource.PlayOneShot(Play);
                break;
            case AudioClipSfxEnum.DoorOpen:
            case AudioClipSfxEnum.RightColor:
            case AudioClipSfxEnum.RightColorClosed:
                if(!efxSource.isPlaying)
                    efxSource.PlayOneShot(DoorOpen);
                break;
            case AudioClipSfxEnum.DoorClose:
                efxSource.PlayOneShot(DoorClose);
                break;
            case AudioClipSfxEnum.Resurrect:
                efxSource.PlayOneShot(Ressurect);
                break;
            case AudioClipSfxEnum.StoryTeller:
                if(!efxSource.isPlaying)
                    efxSource.PlayOneShot(StoryTeller);
                break;
            case AudioClipSfxEnum.Recolor:
                efxSource.PlayOneShot(Recolor);
                break;
            case AudioClipSfxEnum.PickUp:
                efxSource.PlayOneShot(PickUp);
                break;
            case AudioClipSfxEnum.DischargeText:
                efxSource.PlayOneShot(DischargeText);
                break;
            case AudioClipSfxEnum.DischargeBtns:
                efxSource.PlayOneShot(DischargeBtns);
                break;
            case AudioClipSfxEnum.MazeSolved:
                efxSource.PlayOneShot(Win);
                break;
            case AudioClipSfxEnum.Steps:
				RandomizeSfx (Steps);
                break;
        }
	}
	
	public void RandomizeSfx(params AudioClip[] clips)
	{
		int randomIndex = Random.Range(0, clips.Length);
		
		StepsSource.clip = clips[randomIndex];
		StepsSource.PlayOneShot (StepsSource.clip);
	}
}
