/*
 * Asset that holds a serialized list of ChallengeInformation entries.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChallengeDataScriptableTest : ScriptableObject
{
    public List<ChallengeInformation> challengesData = new List<ChallengeInformation>();
}
