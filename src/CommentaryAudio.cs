/*
 * Asset that holds one language's commentary clips, with one array slot per comment type.
 */
using Privador.GameConsts;
using UnityEngine;

[CreateAssetMenu(fileName = "CommentaryAudio", menuName = "ScriptableObjets/CommentaryAudio", order = 1)]
public class CommentaryAudio : ScriptableObject
    {
        public Enums.Language language;
        public AudioClip[] audioClips;


        /// <summary>
        /// The comment type's integer value is the array index; values at or past the array length
        /// return null.
        /// </summary>
        public AudioClip getAudioClip(Commentator.CommentType commentType)
        {
            return ((int)commentType < (audioClips).Length) ? (audioClips[(int)commentType]) : null;
        }
    }
