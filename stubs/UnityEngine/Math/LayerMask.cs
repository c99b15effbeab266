// Stand-in for the engine's LayerMask: NameToLayer over the fixed table of the layers the game names.
namespace UnityEngine
{
    public struct LayerMask
    {
        public static int NameToLayer( string layerName ) => layerName switch
        {
            "Default" => 0,
            "UI" => 5,
            "WorldUI" => 6,
            "Tooltips" => 7,
            "WorldTooltips" => 8,
            _ => -1
        };
    }
}
