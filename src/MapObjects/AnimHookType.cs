namespace Rendania.MapObjects
{
    // What a villager does at an animation hook
    public enum AnimHookType
    {
        Resting,
        Construction,
        Cart
    }
}
