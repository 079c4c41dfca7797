/// <summary>
/// Sprite pack action that can be undone and redone later.
/// </summary>
using UnityEngine;
namespace SimpleSpritePacker
{
    [System.Serializable]
    public class SPAction
    {
        public enum ActionType
        {
            Sprite_Add,
            Sprite_Remove,
        };

        /// <summary>
        /// Records what was added or removed, along with the resource and sprite info involved.
        /// </summary>
        public ActionType actionType;
        public Object resource;
        public SPSpriteInfo spriteInfo;
    };
}
