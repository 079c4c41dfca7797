using UnityEngine;

/// <summary>
/// Links a play button to the challenge tile it starts.
/// </summary>
public class challengeinfoObj : MonoBehaviour
{
    public ChallengeUI ChallengeUIObj;
}
