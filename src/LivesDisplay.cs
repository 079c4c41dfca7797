/*
 * Shows remaining lives as hearts cloned from a template. Each enable rebuilds five slots and
 * lights as many as the manager's remaining chances; later updates only switch hearts on or off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;

public class LivesDisplay : MonoBehaviour
{
    public GameObject _heartBase;
	public GameObject _heartsContainer;
	public List<GameObject> _hearts = new List<GameObject>();


    private void OnEnable()
    {
        Initialize(SuperSixesModeManager.Instance.GetRemainingChance(), 5);
    }

    public void Initialize(int currentLives, int maxLives)
    {
        gameObject.SetActive(true);
        CreateLives(maxLives);
        ShowHeartsAsperValue(currentLives);
    }

    public void UpdateLives(int lives)
    {
        ShowHeartsAsperValue(lives);
    }
	
    /// <summary>
    /// Only each clone's first child is stored, so destroying that child's parent removes the whole
    /// clone before fresh ones are made.
    /// </summary>
    private void CreateLives(int lives)
    {
        foreach(GameObject heart in _hearts)
		{
			Destroy(heart.transform.parent.gameObject);
		}
		_hearts.Clear();
		for(int i = 0 ; i < lives ; ++i)
		{
			GameObject heart = Instantiate(_heartBase, _heartsContainer.transform);
			_hearts.Add(heart.transform.GetChild(0).gameObject);
			heart.SetActive(true);
		}
	}

	/// <summary>
	/// Counts from the end of the list: with 5 hearts and 3 lives, indices 4, 3 and 2 show while 1
	/// and 0 hide.
	/// </summary>
	private void ShowHeartsAsperValue(int lives)
	{
		for(int i = _hearts.Count - 1 , n = 0 ; i >= 0 ; --i , ++n)
		{
			if(n < lives)
			{
				_hearts[i].SetActive(true);
			}
			else
			{
				_hearts[i].SetActive(false);
			}
		}
	}
}
