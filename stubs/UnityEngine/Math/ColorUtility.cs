// Stand-in for the engine's ColorUtility: src only imports it (using static), calling none of its members.
namespace UnityEngine
{
    public static class ColorUtility
    {
    }
}
