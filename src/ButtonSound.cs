/*
 * Plays the clip at audioId once through the shared audio source.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

	public AudioSource audioSource;
	public AudioClip[] audioClip;

	public void playButtonClip(int audioId){
		audioSource.PlayOneShot (audioClip [audioId]);
	}
}
