/*
 * Draws a version label near the screen's bottom-right corner.
 */
using UnityEngine;

namespace Privador
{
public class InternalVersionStamp : MonoBehaviour
	{
		string versionStamp = "3.0.7";

		void OnGUI()
		{
			GUI.Label(new Rect(Screen.width -200, Screen.height -35, 200, 80), "v" + versionStamp);
		}
	}
}
