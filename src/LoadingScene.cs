/*
 * Gives its object an OnDisable method that does nothing.
 */
using UnityEngine;


public class LoadingScene : MonoBehaviour
{

    private void OnDisable()
    {

    }
  
}
