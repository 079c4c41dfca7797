/*
 * Persists the music and effect mute flags, drives the global listener volume, and plays sound
 * through several routes: one-shot clips on assigned sources, temporary per-clip child objects
 * under an emitter, and looping sources on the emitter itself. Commentary playback starts a
 * countdown, and while it runs Update keeps the GameMechanics commentary flag off and lowers the
 * "Crowd_Cheering" mixer parameter each frame. Volume fades are coroutines that interpolate a
 * source's volume over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Privador;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioManager : SingleTon<AudioManager>
{
	public AudioSource myaudio;
	public AudioMixer SoundController;
	public AudioSource CommentaryAudio;
	public AudioSource BowlerCrowdNoice;
	public AudioSource TimerFastAUdioSource;
	public AudioSource TimerSlowAudioSource;
	public AudioSource HitSixerCrowdNoise;

	private bool check;
	private float _volume;
	float wait;


	/// <summary>
	/// Loads both mute flags, writing false as the default on first run so the keys exist
	/// afterwards, then applies the listener volume from them.
	/// </summary>
	void Awake () {
		AudioListener.volume = 1.0f;
		CheckForAppQuitting = false;

		if (SaveManager.HasKey (GameConsts.Prefs.muteMusic)) {
			MuteMusic = SaveManager.GetBool (GameConsts.Prefs.muteMusic);
		} else {
			MuteMusic = false;
			SaveManager.SetBool(GameConsts.Prefs.muteMusic, MuteMusic);
		}
		if (SaveManager.HasKey (GameConsts.Prefs.muteSFX))
        {
            MuteSFX = SaveManager.GetBool(GameConsts.Prefs.muteSFX);
        }
        else
        {
            MuteSFX = false;
            SaveManager.SetBool(GameConsts.Prefs.muteSFX, MuteSFX);
        }
        ChangeMusicVolume();
	}

	// Use this for initialization
	void Start () {
	}

	public void CreateInstance()
	{
	}

	/// <summary>
	/// Only the effects flag is written here.
	/// </summary>
	public void SaveInstance()
	{
		SaveManager.SetBool(GameConsts.Prefs.muteSFX, MuteSFX);
    }
    /// <summary>
    /// Mute the instance of the Audio Manager Volume
    /// </summary>
    public void ChangeMusicVolume()
    {
        // Listener volume depends only on MuteSFX; MuteMusic is not read.
        if (MuteSFX)
        {
            AudioListener.volume = 0f;
        }
        else
        {
            AudioListener.volume = 1f;
        }
    }

    private void Update()
    {
        // Runs only after a commentary Play has set check and wait; wait counts down in seconds of
        // frame time.
        if (check && wait > 0){
      
            wait -= Time.deltaTime;
            GameMechanics.Instance.IsCommentary = false;
            CrowdNoiceIncrease();
        }
        // Once the countdown passes zero, only the flag is still cleared and the mixer value stops
        // changing.
        if (wait < 0 && check) {
            GameMechanics.Instance.IsCommentary = false;
        }
    }


    /// <summary>
    /// Play an audio clip once over the Emitor
    /// </summary>
    /// <param name="clip">The audio clip to play</param>
    /// <param name="emitor">The source of the noise</param>
    /// <returns> Returns the audio player</returns>
    public AudioSource Play(AudioClip clip, Transform emitor)
    {
        // Defaults to full volume, normal pitch and a single instance per clip on that emitter.
        return Play(clip, emitor, 1f, 1f, false);
    }
    /// <summary>
    /// Play an audio at a defines volume
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitor"></param>
    /// <param name="vol"></param>
    public void Play(AudioClip clip, Transform emitor,float vol)
    {
        // Plays on the shared source regardless of emitor and without applying MuteSFX; repeated
        // calls overlap.
        myaudio.PlayOneShot(clip, vol);
    }
    /// <summary>
    /// PLay an audio and allow others to play at the same time. 
    /// Default behaviour prevents any instance of the clip to start playing
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitor"></param>
    /// <returns></returns>
    public AudioSource Play(AudioClip clip, Transform emitor, bool allowMultiple)
    {
        return Play(clip, emitor, 1f, 1f, allowMultiple);
    }

    /// <summary>
    /// Play Commentary on screen
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="PlayFirst"></param>
    /// <param name="vol"></param>
    public void Play(AudioClip clip,bool PlayFirst,float vol)
    {

        // Without PlayFirst, a new line is dropped while commentary is playing, and the early
        // return leaves the countdown untouched; with PlayFirst, the current line is cut off.
        if (!PlayFirst)
        {
            if (CommentaryAudio.isPlaying)
            {
                return;
            }

            CommentaryAudio.PlayOneShot(clip, vol);
        }
        else
        {
            CommentaryAudio.Stop();
            CommentaryAudio.PlayOneShot(clip, vol);
        }

        // Restarts the countdown Update reads; for example, a 3-second clip keeps crowd lowering
        // active for about 3 seconds.
        wait = clip.length;
        check = true; ;
    }
    public void StopCommentary()
    {
        if (CommentaryAudio.isPlaying)
        {
            CommentaryAudio.Stop();
        }
    }

    public void Play(float vol, AudioClip clip)
    {
        BowlerCrowdNoice.PlayOneShot(clip, vol);
    }

    public void PauseAudio()
    {
        // All three sources must be assigned; if any is null, none of them is paused.
        if(CommentaryAudio != null && TimerFastAUdioSource != null && TimerSlowAudioSource != null)
        {
            CommentaryAudio.Pause();
            TimerFastAUdioSource.Pause();
            TimerSlowAudioSource.Pause();
        }
    }

    public void UnPauseAudio()
    {
        if (CommentaryAudio != null && TimerFastAUdioSource != null && TimerSlowAudioSource != null)
        {
            CommentaryAudio.UnPause();
            TimerFastAUdioSource.UnPause();
            TimerSlowAudioSource.UnPause();
        }
    }
    private void CrowdNoiceIncrease()
    {
        // The mixer value is re-read each frame, so _volume is only scratch. While above -14 it
        // drops 20 per second; starting from 0 at 60 fps, each frame subtracts about 0.33 and the
        // floor is passed after roughly 0.7 seconds.
        _volume = AudioManager.Instance.GetControlAudioMixer();
        if (_volume > -14f)
        {
            _volume -= Time.deltaTime*20f;
            SetControlAudioMixer("Crowd_Cheering",_volume);
        }

    }
    private void CrowdNoiceDecrease()
    {
        // Lowers by 15 per second while below zero, and clears check, which ends the Update
        // countdown handling.
        _volume = AudioManager.Instance.GetControlAudioMixer();
        if (_volume < 0)
        {
            _volume -= Time.deltaTime*15f;
            SetControlAudioMixer("Crowd_Cheering",_volume);
            check = false;
        }

    }
    /// <summary>
    /// Plays an audioclip at a given volume and pitch
    /// </summary>
    public AudioSource Play(AudioClip clip, Transform emitor, float vol, float pitch, bool allowMultiple)
    {
        //If there is no clip return
        if (clip == null)
        {
            Debug.LogWarning("Audio Clip is empty but trying to call Play fun from " + emitor.name, emitor);
            return null;
        }

        //Find whether the audio is already playing, if so skip it unless multiple are allowed
        Transform sound = emitor.Find ("Audio" + clip.name);
		if(sound != null)
		{
			// An existing instance only has its mute refreshed, and unless allowMultiple is set no
			// new instance starts.
			sound.GetComponent<AudioSource>().mute = MuteSFX;
			if(allowMultiple ==  false)
				return null;
		}

		GameObject go = new GameObject("Audio" + clip.name);
        go.transform.position = emitor.transform.position;
        // Parenting keeps the sound attached to the emitter as it moves.
        go.transform.parent = emitor;

        AudioSource source = go.transform.GetOrAddComponent<AudioSource>();
		source.mute = MuteSFX;
        source.clip = clip;
        source.volume = vol;
        source.pitch = pitch;
        source.minDistance = 5f;
        source.Play();

        // Destroying after the clip's length removes the marker child, so a later single-instance
        // call can play the clip again.
        Destroy(go, clip.length);
        return source;
    }

	public bool IsClipPlaying(AudioClip clip)
	{
		// Searches the whole scene by name, so this reports true if any emitter has an active
		// instance of the clip.
		var sound = GameObject.Find("Audio" + clip.name);
		if(sound != null)
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// Plays an audio clip in a loop from the emitter
    /// </summary>
    public AudioSource PlayContinuously(AudioClip clip, Transform emitor)
    {
        AudioSource source = emitor.GetOrAddComponent<AudioSource>();

        // If the emitter's source is already playing anything, it is returned unchanged except for
        // mute; the clip is not swapped.
        if (source.isPlaying)
        {
			source.mute = MuteSFX;
            return source;
        }


        source.clip = clip;
        source.loop = true;
		source.mute = MuteSFX;
        source.minDistance = 3f;
        source.Play();
        return source;
    }

	/// <summary>
	/// Stops the playing of an Audio Clip from the emitter source
	/// </summary>
	public void StopAudioClip(AudioClip clip, Transform emitor)
	{
		AudioSource source = emitor.GetComponent<AudioSource> ();

		if (source != null && source.isPlaying){
			source.Stop ();
			// Removing the component means the next PlayContinuously adds a fresh source; the clip
			// argument is not used to match.
			Destroy (source);
		}
	}

	#region Helpers

	public void FadeToAudioSource(AudioSource from, AudioSource to)
	{
		FadeToAudioSource (from, to, 0.8f);
	}

	public void FadeToAudioSource(AudioSource from, AudioSource to, float fadeDuration)
    {
        // Both fades run at the same time, giving a crossfade.
        StartCoroutine(VolumeFading(from, 0, fadeDuration));
        StartCoroutine(VolumeFading(to, 1, fadeDuration));
    }

	public void FadeVolume(AudioSource source, float toVolume, float duration)
	{
		StartCoroutine (VolumeFading (source, toVolume, duration));
	}

	public void FadeToClip(AudioSource source, AudioClip toClip, float fadeDuration)
	{
		StartCoroutine (FadeToAudioClip (source, toClip, fadeDuration));
	}

	IEnumerator FadeToAudioClip(AudioSource source, AudioClip toClip, float fadeDuration)
	{
		// Each leg gets half the time; for example, 1 second means 0.5 seconds fading out, the
		// switch, then 0.5 seconds fading in.
		float duration = fadeDuration * 0.5f;

		// Waiting on the nested coroutine ensures the clip changes only after the volume reaches
		// zero.
		yield return StartCoroutine (VolumeFading (source, 0, duration));

		source.clip = toClip;
		source.Play ();

		yield return StartCoroutine (VolumeFading (source, 1, duration));
	}

	IEnumerator VolumeFading(AudioSource source, float toVolume, float fadeDuration)
    {
		if (source != null) {
			float temp = 0f;
			float startVol = source.volume;
			// temp advances by frame time scaled by rate; at 0.4 seconds and 60 fps that is about
			// 24 frames. Lerp clamps temp, and the final assignment lands exactly on the target.
			float rate = 1.0f / fadeDuration;

			while (temp < 1.0f) {
				temp += Time.deltaTime * rate;
				source.volume = Mathf.Lerp (startVol, toVolume, temp);
				yield return null;
			}
			source.volume = toVolume;
		}
    }

    IEnumerator Victory()
    {
        // Waits for this object's own source clip to finish before loading the scene named
        // "scene".
        yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
        SceneManager.LoadScene("scene");
    }


    public void ReduceVolumeBy(float value)
    {
        // Subtracts directly from the global listener volume with no check of the resulting value.
        AudioListener.volume -= value;
    }

    public bool MuteMusic { get; set; }
    
    public bool MuteSFX { get; set; }

    public void SetControlAudioMixer(string text, float volume)
    {
       SoundController.SetFloat(text, volume);
    }

    public float GetControlAudioMixer()
    {
        float volume = 0f;
        // Always reads "Crowd_Cheering", which is the parameter the crowd routines write.
        SoundController.GetFloat("Crowd_Cheering", out volume);
        return volume;
    }
    #endregion
}
