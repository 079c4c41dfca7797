/// <summary>
/// One challenge entry of a ChallengeDataScriptableTest asset, edited in the inspector.
/// </summary>
[System.Serializable]
public class ChallengeInformation
{
}
