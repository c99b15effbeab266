namespace Rendania.MapObjects
{
    /// <summary>
    /// What a villager does at an animation hook
    /// </summary>
    public enum AnimHookType
    {
        Resting,
        Construction,
        Cart
    }
}
