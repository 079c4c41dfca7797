using UnityEngine;
using Privador;

public class Bm_SoundKeeperMode : MonoBehaviour
{
    public AudioClip machineSound;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// The argument is ignored; stopping first restarts the sound instead of layering it.
    /// </summary>
    public void PlayBowlingMachineAudio(int i)
    {
        SingleTon<AudioManager>.Instance.StopAudioClip(machineSound,transform);
        SingleTon<AudioManager>.Instance.Play(machineSound, transform);
    }

    // Update is called once per frame
    void Update()
    {


    }
}
