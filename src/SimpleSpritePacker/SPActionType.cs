/*
 * Lists the two sprite actions, adding or removing, marked serializable.
 */
namespace SimpleSpritePacker
{
    [System.Serializable]
    public enum SPActionType
    {
        Sprite_Add,
        Sprite_Remove
    }

}
