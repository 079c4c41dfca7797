using UnityEngine;
using UnityEngine.UI;
using Privador.GameConsts.Enums;

/// <summary>
/// Rating panel of a player on the field: lights one star per rank (OneStar lights one) among the
/// child images whose names contain "Star", in child order.
/// </summary>
public class PlayerRating : MonoBehaviour
{
    public void ApplyStarRating(MyPlayer player, StarType starType)
    {
        int starsToShow = (int)starType + 1;
        int starIndex = 0;
        foreach (Image image in GetComponentsInChildren<Image>(true))
        {
            if (image.name.Contains("Star"))
            {
                image.gameObject.SetActive(starIndex < starsToShow);
                starIndex++;
            }
        }
    }
}
