/*
 * Declares an empty event type holding no state, with only a parameterless constructor.
 */
using UnityEngine;

namespace Privador
{
    public class GameEvent
    {

        public GameEvent()
        {

        }
    }
}
