/*
 * Marks a map object with the story-mode nation that taps and the opponent filter read.
 */
using UnityEngine;
using Privador;
using Privador.GameConsts;

public class MapItem : MonoBehaviour
{
    public Enums.StoryModeNations country;
}
