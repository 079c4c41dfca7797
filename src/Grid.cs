//--- System ---
using System.Collections.Generic;

//--- Privador ---
using Privador;

/// <summary>
/// One grid cell's allowed swipe directions, serializable so it can sit in PlayableShots.gridsList.
/// </summary>
[System.Serializable]
public class Grid
{
    public List<GameConsts.Enums.SwipeDirection> playableDirs;
}
