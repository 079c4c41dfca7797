using UnityEngine;

/// <summary>
/// The fixed overs choice of the exhibition screen: the number of overs it offers.
/// </summary>
public class StaticOverPanel : MonoBehaviour
{
    public int noOfOvers = 2;
}
