/*
 * Asset listing series entries, each tying a SeriesName to a JSON path, an image and a playerPref
 * string.
 */
using System;
using UnityEngine;

/// <summary>
/// With no arguments, the asset menu entry is named after the class.
/// </summary>
[CreateAssetMenu]
public class SeriesModeConfig : ScriptableObject
{
    public enum SeriesName
    {
        IndVsAus,
        IndVsNZ,
        ChallengeFriend,
        ContestTask,
        IPLChallenge,
        None
    }


    [Serializable]
    public class SeriesClass{
        public SeriesName seriesName;
        public string jsonPath;
        public Sprite seriesImage;
        public string playerPref;
    }

    public SeriesClass[] series;
}
