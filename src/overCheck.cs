using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On an overs toggle: the match length it stands for and the label showing it.
/// </summary>
public class overCheck : MonoBehaviour
{
    public Enums.Overs Overs;
    public Text OversText;
}
