/*
 * Awake registers the first instance in _sfxManager and makes sure all three sources exist. Start
 * starts the engine and burnout loops, and soundHandler maps each state to its clip on the effects
 * source. Every path first asks SfxOn, which reads the global setting from IGameInfo.
 */
using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Race sounds: the looping engine (its pitch follows the revs) and burnout, plus one-shot
    /// clips for brake, win, gear, nitro and the start tree. Nothing plays with sfx off.
    /// </summary>
    public class SFXManager : MonoBehaviour
    {
        public enum SOUNDSTATES
        {
            BREAK,
            WINNING,
            GEAR,
            NITRO,
            TREE
        }

        /// <summary>
        /// Set only by the first Awake and cleared only by that same object, so a second manager
        /// neither replaces nor clears it.
        /// </summary>
        public static SFXManager _sfxManager;

        public AudioSource Engine;
        public AudioSource burnout;
        /// <summary>
        /// One source serves every one-shot, and PlayOneShot lets a new clip overlap one that is
        /// still sounding.
        /// </summary>
        public AudioSource effects;

        public AudioClip breakClip;
        public AudioClip winningClip;
        public AudioClip gearClip;
        public AudioClip nitroClip;
        public AudioClip treeClip;

        void Awake()
        {
            if (_sfxManager == null)
            {
                _sfxManager = this;
            }
            // Sources not set on the object are made on it, so the callers always find them.
            if (Engine == null)
            {
                Engine = gameObject.AddComponent<AudioSource>();
            }
            if (burnout == null)
            {
                burnout = gameObject.AddComponent<AudioSource>();
            }
            if (effects == null)
            {
                effects = gameObject.AddComponent<AudioSource>();
            }
        }

        void OnDestroy()
        {
            if (_sfxManager == this)
            {
                _sfxManager = null;
            }
        }

        void Start()
        {
            // The setting is checked once here, so the loops start only if sfx is on when this
            // object starts.
            if (!SfxOn())
            {
                return;
            }
            Engine.loop = true;
            Engine.Play();
            burnout.loop = true;
            burnout.Play();
        }

        bool SfxOn()
        {
            // With no IGameInfo present, the sounds count as on.
            return IGameInfo.igameInfo == null || IGameInfo.igameInfo._sfx == IGameInfo.SFX.ON;
        }

        public void soundHandler(SOUNDSTATES state)
        {
            if (!SfxOn())
            {
                return;
            }
            // Each state has its own clip field, but all of them share the effects source's volume
            // and output.
            switch (state)
            {
                case SOUNDSTATES.BREAK:
                    effects.PlayOneShot(breakClip);
                    break;
                case SOUNDSTATES.WINNING:
                    effects.PlayOneShot(winningClip);
                    break;
                case SOUNDSTATES.GEAR:
                    effects.PlayOneShot(gearClip);
                    break;
                case SOUNDSTATES.NITRO:
                    effects.PlayOneShot(nitroClip);
                    break;
                case SOUNDSTATES.TREE:
                    effects.PlayOneShot(treeClip);
                    break;
            }
        }
    }
}
