/*
 * Holds one layout record read from XML: a screen position and size, plus the keys that GameInfo's
 * lookups match on.
 */
using UnityEngine;
namespace DragRacing
{
    public class Element : ScriptableObject
    {
        public Vector3 screenPos;
        public Vector3 screenScale;
        public string name;
        public string type;
        public string grouped;
        public string page;
        public string subPart;
        public int order;
        public int isClone;
    }
}
