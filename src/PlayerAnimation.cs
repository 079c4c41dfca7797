/*
 * Turns a player's animation choices into Animator parameters: enums and numbers as integers,
 * flags as bools, and one-shot actions as triggers. Each write is skipped when the animator is
 * missing or destroyed, so the same calls work for a player without one.
 */
using UnityEngine;

/// <summary>
/// Writes a player's animation choices into the Animator parameters of the same names.
/// </summary>
public class PlayerAnimation
{
    Animator _animator;

    public PlayerAnimation(Animator animator)
    {
        _animator = animator;
    }

    public void SetPlayerState(MyPlayer.PlayerAction action)
    {
        // PlayerState.DoBeforeEntering calls this on every state entry, so the Animator's
        // transitions key on the enum's numeric values. Reordering MyPlayer.PlayerAction therefore
        // changes which animation plays.
        SetInteger("PlayerState", (int)action);
    }

    public void SetPlayerType(MyPlayer.PlayerType type)
    {
        SetInteger("PlayerType", (int)type);
    }

    public void SetDirection(int direction)
    {
        SetInteger("Direction", direction);
    }

    public void SetHeight(int height)
    {
        SetInteger("Height", height);
    }

    public void SetAngle(int angle)
    {
        SetInteger("Angle", angle);
    }

    public void SetRandomness(int randomness)
    {
        SetInteger("Randomness", randomness);
    }

    public void SetBatsmanID(int id)
    {
        SetInteger("BatsmanID", id);
    }

    public void SetAsPelriren(int value)
    {
        SetInteger("Pelriren", value);
    }

    public void SetAsSlipFielder(bool value)
    {
        if (_animator)
        {
            _animator.SetBool("SlipFielder", value);
        }
    }

    public void SetBatDragging(bool value)
    {
        if (_animator)
        {
            _animator.SetBool("BatDragging", value);
        }
    }

    public void SetRunnerSide(int side)
    {
        SetInteger("RunnerSide", side);
    }

    public void SetBatsmanGotHitID(int id)
    {
        SetInteger("BatsmanGotHitID", id);
    }

    public void SetCelebration(bool celebrate, bool isPartner, int variation)
    {
        if (_animator)
        {
            // Both flags and the variation are written together, so a celebration clip can pick
            // its variant and partner pose from one call.
            _animator.SetBool("Celebration", celebrate);
            _animator.SetBool("CelebrationPartner", isPartner);
        }
        SetInteger("CelebrationVariation", variation);
    }

    public void PlayIntro(int side)
    {
        SetInteger("IntroSide", side);
        // The side is written in the same call as the trigger, so the intro transition reads the
        // matching value.
        SetTrigger("Intro");
    }

    public void PlayExit(bool isOut)
    {
        if (_animator)
        {
            // IsOut goes with the Exit trigger so the exit animation can tell a dismissal from a
            // normal leave.
            _animator.SetBool("IsOut", isOut);
        }
        SetTrigger("Exit");
    }

    public void PlayQuitHit()
    {
        SetTrigger("QuitHit");
    }

    public void ResetTrigger(string name)
    {
        if (_animator)
        {
            // Clears a trigger that was set but not yet consumed, so it cannot fire a transition
            // later.
            _animator.ResetTrigger(name);
        }
    }

    void SetInteger(string name, int value)
    {
        // Unity's Object truth test also treats a destroyed Animator as false, so this covers
        // objects torn down mid-play.
        if (_animator)
        {
            _animator.SetInteger(name, value);
        }
    }

    void SetTrigger(string name)
    {
        if (_animator)
        {
            _animator.SetTrigger(name);
        }
    }
}
