using UnityEngine;
using Privador.GameConsts.Enums;

/// <summary>
/// On a team toggle of the exhibition screens: the team it stands for and whether it is the
/// player's side or the opponent's.
/// </summary>
public class Exi_Team_Obj : MonoBehaviour
{
    public Nation Team;
    public bool IsPlayer;
}
