using UnityEngine;
using Privador;

/// <summary>
/// Plays the spoken commentary, in the language chosen for it, from the clip sets of each language.
/// A comment with variants picks one of the consecutive types that follow the one named, so
/// Play(DOT_BALL_1, 3) plays DOT_BALL_1, DOT_BALL_2 or DOT_BALL_3.
/// </summary>
public class Commentator : MonoBehaviour
{
    /// <summary>
    /// The values index the clip arrays of CommentaryAudio, so the order must stay as it is.
    /// </summary>
    public enum CommentType
    {
        INTRO_1,
        INTRO_2,
        INTRO_3,
        INTRO_4,
        BATSMANINTRO_1,
        BATSMANINTRO_2,
        BATSMANINTRO_3,
        BATSMANINTRO_4,
        BATSMANINTRO_5,
        ChooseBatting_1,
        ChooseBatting_2,
        ChooseBatting_3,
        ChooseBowling_1,
        ChooseBowling_2,
        ChooseBowling_3,
        BallMiss,
        DEFENCE_NORMAL,
        DOT_BALL_1,
        DOT_BALL_2,
        DOT_BALL_3,
        ONERUN_1,
        ONERUN_2,
        ONERUN_3,
        ONERUN_4,
        TWORUNS_1,
        TWORUNS_2,
        TWORUNS_3,
        TWORUNS_4,
        THREERUNS,
        WIDE_1,
        WIDE_2,
        WIDE_3,
        WIDE_4,
        FREEHIT_1,
        FREEHIT_2,
        FREEHIT_3,
        FREEHIT_4,
        LBW_1,
        LBW_2,
        LBW_3,
        LBW_4,
        RUNOUT_MISSED_1,
        RUNOUT_MISSED_2,
        RUNOUT_MISSED_3,
        Catch_out,
        HATTRICK,
        Batsman_Fifty,
        Batsman_Hundred,
        Batsman_150,
        Batsman_TwoHundred,
        Batsman_250,
        Batsman_300,
        Batsman_Taunt,
        BolwerTaunt,
        HitSixerIntro_1,
        HitSixerHitSix_1,
        HitSixerHitSix_2,
        HitSixerHitSix_3,
        HitSixerHitSix_4,
        HitSixerHitSix_5,
        Ing_end,
    }

    public CommentaryAudio[] commentaries;
    public float volume = 1f;

    public void Play(CommentType commentType, bool playFirst = false)
    {
        Play(commentType, 1, playFirst);
    }

    /// <summary>
    /// playFirst cuts off the comment being spoken; otherwise the new one is dropped while another
    /// is still playing.
    /// </summary>
    public void Play(CommentType commentType, int variants, bool playFirst = false)
    {
        CommentaryAudio audio = GetCommentary();
        if (audio == null || !SingleTon<AudioManager>.Instance)
        {
            return;
        }
        CommentType picked = (CommentType)((int)commentType + Random.Range(0, Mathf.Max(1, variants)));
        AudioClip clip = audio.getAudioClip(picked);
        if (clip != null)
        {
            SingleTon<AudioManager>.Instance.Play(clip, playFirst, volume);
        }
    }

    CommentaryAudio GetCommentary()
    {
        if (commentaries == null)
        {
            return null;
        }
        foreach (CommentaryAudio audio in commentaries)
        {
            if (audio != null && audio.language == GameManager.Instance.GameLanguage)
            {
                return audio;
            }
        }
        return null;
    }
}
