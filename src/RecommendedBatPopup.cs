/*
 * Fills a popup's text with the recommended bat name for a challenge.
 */
using UnityEngine;
using UnityEngine.UI;
using Privador.UI;

public class RecommendedBatPopup : MonoBehaviour
{

	public Image _recommendedBatImage;
	public Text _recommendedBatText;

	public void SetRecommendedContents(string name)
	{
		_recommendedBatText.text = "Its recommended to use a " + name + " for this challenge";
	}
}
