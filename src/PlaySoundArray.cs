/*
 * On a main-menu object, plays the engine start clip once and then switches the same AudioSource
 * to the looping engine clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using Privador.UI;

[RequireComponent(typeof(AudioSource))]
public class PlaySoundArray : MonoBehaviour
{
    public AudioClip engineStartClip;	// Audio clip for the engine start up.
    public AudioClip engineLoopClip;	// Audio clip for the engine looping.
    public bool IsMainMenu;
    void Start()
    {
        if (IsMainMenu)
        {
            // loop is set before the start clip plays; the swap below ends that clip after exactly
            // one length.
            GetComponent<AudioSource>().loop = true;
            StartCoroutine(playEngineSound());
        }

    }

    IEnumerator playEngineSound()
    {
        GetComponent<AudioSource>().clip = engineStartClip;
        GetComponent<AudioSource>().Play();
        // Waits the start clip's length in scaled time, then replaces it with the loop clip and
        // restarts playback.
        yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
        GetComponent<AudioSource>().clip = engineLoopClip;
        GetComponent<AudioSource>().Play();
    }

}
