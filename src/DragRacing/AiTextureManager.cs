/*
 * Empty Unity component: Start and Update have empty bodies.
 */
using UnityEngine;

namespace DragRacing
{
    public class AiTextureManager : MonoBehaviour
    {
        void Start()
        {
           
        }

        void Update()
        {

        }
    }
}
