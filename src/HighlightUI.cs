/*
 * Keeps the object visible only while the saved HighlightChallenges flag is unset, and sets that
 * flag so later enables hide the object.
 */
using UnityEngine;
using Privador;

public class HighlightUI : MonoBehaviour
{


    void OnEnable()
    {

        if (!SaveManager.GetBool("HighlightChallenges", 0))
        {
            SaveManager.SetBool("HighlightChallenges", true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }


}
