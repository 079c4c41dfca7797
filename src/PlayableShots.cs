//--- Unity Engine ---
using UnityEngine;

//--- System ---
using System.Collections.Generic;

//--- Privador ---
using Privador;

public class PlayableShots : MonoBehaviour
{
    /// <summary>
    /// Indexed by the integer value of GameMechanics.GridPos, so element order must follow the
    /// enum's values.
    /// </summary>
    public List<Grid> gridsList;

    /// <summary>
    /// True when the direction appears in that cell's list; a GridPos beyond the list's length
    /// throws.
    /// </summary>
    public bool IsShotAvailable(GameMechanics.GridPos gridPos, GameConsts.Enums.SwipeDirection inputDir)
    {
        var dirIndex = gridsList[(int)gridPos].playableDirs.IndexOf(inputDir);

        return dirIndex >= 0;
    }

    /// <summary>
    /// Returns a new array, so changing it leaves the cell's list untouched.
    /// </summary>
    public GameConsts.Enums.SwipeDirection[] GetShotsList(GameMechanics.GridPos gridPos)
    {
        return gridsList[(int)gridPos].playableDirs.ToArray();
    }
}
