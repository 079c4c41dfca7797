// Stand-in for the Reporter log viewer: the component ReporterGUI draws each OnGUI; nothing is drawn here.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
